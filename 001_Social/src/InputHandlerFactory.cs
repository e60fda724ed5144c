/*
 * Builds the handler list InputHandlerManager forwards to, holding only
 * UnrecognizedInputHandler.Instance.
 */
using System.Collections.Generic;

public class InputHandlerFactory {
	public static List<InputHandler> InputHandlers() {
		List<InputHandler> handlers = new List<InputHandler>();
		
		handlers.Add(UnrecognizedInputHandler.Instance);
		
		return handlers;
	}
}
