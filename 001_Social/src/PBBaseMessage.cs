using System;

/// <summary>
/// Base of every message the message system builds. A message without an expiry never expires; an
/// expired one is flagged ShouldBeDeleted by its handler and then removed.
/// </summary>
public abstract class PBBaseMessage
{
	private string _name;
	private DateTime? _expiry;
	private bool _shouldBeDeleted = false;

	// Set by the subclasses whose messages are kept on the device.
	protected bool _shouldBeStoredLocally = false;

	public PBBaseMessage(string name)
	{
		_name = name;
	}

	public string Name
	{
		get
		{
			return _name;
		}
	}

	/// <summary>
	/// Expiry time in UTC, as PBMessageEnvelope reads it from Unix seconds; null means never.
	/// </summary>
	public DateTime? Expiry
	{
		get
		{
			return _expiry;
		}
		set
		{
			_expiry = value;
		}
	}

	public bool ShouldBeDeleted
	{
		get
		{
			return _shouldBeDeleted;
		}
		set
		{
			_shouldBeDeleted = value;
		}
	}

	public bool HasExpired()
	{
		return _expiry.HasValue && DateTime.UtcNow >= _expiry.Value;
	}
}
