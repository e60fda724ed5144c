using System.Collections;

/// <summary>
/// This class is used when trying to build a custom initial configuration. Each class that inherits from InitialConfigurationModifier,
/// should represent a value that should be modified for ab testing purposes
/// </summary>
public abstract class InitialConfigurationModifier
{
    /// <summary>
    /// This key should be unique in order to identify the initial modifier
    /// </summary>
    public abstract string Key
    {
        get;
    }

    /// <summary>
    /// This property will be automatically set to true when calling SetUp with a dictionary that contains all the values that
    /// this modifier needs. In the case that we aren't able to set it up correctly, this property will be false
    /// </summary>
    public bool WasSetUpCorrectly
    {
        get
        {
            return _wasSetUpCorrectly;
        }
    }
    protected bool _wasSetUpCorrectly;

    /// <summary>
    /// This method returns a new instance. This is mostly for keeping a pool of modifiers throughout our code, but a copy of the
    /// modifyer should be returned so that we do not modify the current pool
    /// </summary>
    public abstract InitialConfigurationModifier GetInstance();
    public abstract InitialConfigurationModifier GetDefaultConfigurationInstance();

    /// <summary>
    /// Before calling this and applying changes, the modifier should be ready to apply the differences. This method sets up this modifier
    /// with information from the server
    /// </summary>
    public abstract void SetUp(Hashtable pSetUpInformation);

    /// <summary>
    /// Calling this method will apply the changes that were set up by calling the method SetUp()
    /// </summary>
    public bool ApplyChanges()
    {
        // Applies nothing unless set up succeeded; the return value tells the caller whether the
        // changes were applied.
        if (_wasSetUpCorrectly)
        {
            ApplyCorrectSetUpChanges();
        }
        else if (LogManager.AllowsLog())
        {
            UnityEngine.Debug.LogError("InitialConfigurationModifier " + Key + " wasn't set up correctly. Changes won't be applied");
        }
        return _wasSetUpCorrectly;
    }
    protected abstract void ApplyCorrectSetUpChanges();
}
