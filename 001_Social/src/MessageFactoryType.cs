/*
 * Builds a PBBaseMessage from a name and a Hashtable payload.
 */
using System.Collections;

public interface MessageFactoryType {
    PBBaseMessage MessageFromData(string pName, Hashtable pPayload);
}
