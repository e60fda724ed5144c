/*
 * Tool subclass whose per-frame Update override does no work.
 */
using UnityEngine;

public class EraserTool:Tool {

    public override void Update()
    {
        
    }
}
