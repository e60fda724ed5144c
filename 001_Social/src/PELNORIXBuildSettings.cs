using System.Xml;
using UnityEngine;

/// <summary>
/// Settings of this build, read once from the Resources file Xmls/PELNORIXBuildSettings:
/// &lt;BuildSettings TargetPlatform="GooglePlay" BuildType="Production-Free" Version="1.0.1"/&gt;.
/// BuildDefinitions parses the platform and type ids, and throws on a missing file (null ids).
/// </summary>
public class PELNORIXBuildSettings {

    private const string SETTINGS_PATH = "Xmls/PELNORIXBuildSettings";

    private static PELNORIXBuildSettings _instance;

    private string _buildType;
    private string _targetPlatform;
    private string _version;

    private PELNORIXBuildSettings() {
        TextAsset asset = Resources.Load(SETTINGS_PATH) as TextAsset;
        if (asset != null) {
            XmlDocument document = new XmlDocument();
            document.LoadXml(asset.text);
            XmlElement root = document.DocumentElement;
            _buildType = root.GetAttribute("BuildType");
            _targetPlatform = root.GetAttribute("TargetPlatform");
            _version = root.GetAttribute("Version");
        } else if (LogManager.AllowsLog()) {
            Debug.LogError("Build settings not found at " + SETTINGS_PATH);
        }
    }

    public static PELNORIXBuildSettings Instance {
        get {
            if (_instance == null) {
                _instance = new PELNORIXBuildSettings();
            }
            return _instance;
        }
    }

    public string BuildType {
        get { return _buildType; }
    }

    public string TargetPlatform {
        get { return _targetPlatform; }
    }

    public string Version {
        get { return _version; }
    }
}
