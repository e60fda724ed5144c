/// <summary>
/// Base for undoable actions; Undo, Redo and Release do nothing unless overridden.
/// </summary>
public class BELVONIAMemento
{

    public BELVONIAMemento()
	{
	}

	public virtual void Undo()
	{
	}

	public virtual void Redo()
    {
    }

	public virtual void Release()
    {
    }

}
