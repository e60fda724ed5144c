/*
 * Returns an input reader for the first connected controller found in a fixed probe order, through
 * one lazily created shared factory.
 */
using UnityEngine;

public class ControllerReaderFactory {
	private static ControllerReaderFactory _instance;
	
	public ControllerReaderFactory() {}

	public static ControllerReaderFactory Instance {
		get {
			if (_instance == null) {
				// Created on the first read of Instance and reused on later reads.
				_instance = new ControllerReaderFactory();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Earlier checks win when several controllers report connected, so OUYA beats Generic. Callers
	/// must handle the null returned when none is connected.
	/// </summary>
	public ControllerReader ControllerReaderForCurrentController() {
		if (OUYAController.IsConnected()) {
			return OUYAController.CreateControllerReader();
		} else if (PS3Controller.IsConnected()) {
			return PS3Controller.CreateControllerReader();
		} else if (EditorKeyboardController.IsConnected()) {
			return EditorKeyboardController.CreateControllerReader();
		} else if (MogaIOSController.IsConnected()) {
			return MogaIOSController.CreateControllerReader();
		} else if (MogaAndroidController.IsConnected()) {
			return MogaAndroidController.CreateControllerReader();
		} else if (GenericController.IsConnected()) {
			return GenericController.CreateControllerReader();
		}
		return null;
	}
}
