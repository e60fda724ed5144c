/*
 * Callback that receives the PackageData list when a package download finishes.
 */
using System.Collections.Generic;


public interface DLCPackageDataHandler
{
    void PackageDownloadFinished(List<PackageData> data);
}
