/*
 * Keeps two lists of mementos, one for undo and one for redo. Push records a new action and
 * releases any redo history. Undo and Redo call the newest memento's matching method and move it
 * to the other list. Every change raises OnStackChanged.
 */
using System.Collections.Generic;

public class BELVONIAStack
{

	public delegate void OnStackChangedDelegate(BELVONIAStack sender);

	private OnStackChangedDelegate _onStackChanged;
	private List<BELVONIAMemento> _undoList = new List<BELVONIAMemento>();
	private List<BELVONIAMemento> _redoList = new List<BELVONIAMemento>();
	private int _limit = int.MaxValue;

	public BELVONIAStack.OnStackChangedDelegate OnStackChanged
	{

		get { return _onStackChanged; }
		set { _onStackChanged = value; }

	}

	public List<BELVONIAMemento> UndoList
	{

        get { return _undoList; }

	}

	public List<BELVONIAMemento> RedoList
	{

		get { return _redoList; }

	}

	public int Limit
	{

		get { return _limit; }
		set { _limit = value; }

	}

	public void Push(BELVONIAMemento memento)
	{

		// A new action makes the redo branch unreachable, so those mementos are released first.
		Clear(_redoList);

		_undoList.Add(memento);
		NotifyStackChanged();

	}

	public void Undo()
	{

		if(_undoList.Count > 0)
		{

			// The end of the list is the top of the stack; the memento's own Undo runs before it
			// moves to the redo list.
			BELVONIAMemento memento = _undoList[_undoList.Count - 1];
			memento.Undo();
			_undoList.Remove(memento);
			_redoList.Add(memento);

			NotifyStackChanged();

		}

	}

	public void Redo()
	{

		if(_redoList.Count > 0)
		{

			BELVONIAMemento memento = _redoList[_redoList.Count - 1];
			memento.Redo();
			_redoList.Remove(memento);
			_undoList.Add(memento);

			NotifyStackChanged();

		}

	}

	public void Clear()
	{

		Clear(_undoList);
		Clear(_redoList);

		NotifyStackChanged();

	}

	private void Clear(List<BELVONIAMemento> list)
	{

		// Release is called on each memento before the list is emptied, so each one can free
		// whatever it holds.
		foreach(BELVONIAMemento memento in list) memento.Release();
		list.Clear();

	}

	private void NotifyStackChanged()
	{

        if (_onStackChanged != null) _onStackChanged(this);

	}

}
