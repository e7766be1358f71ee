/*
 * Keeps a shared table of named axis values. An unknown name is registered with 0 when it is read,
 * SetAxis overwrites a value, and Reset clears the table so every axis reads 0 again.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CustomInput {
	
	static Dictionary<string, float> inputs = new Dictionary<string, float>();
	
	public static float GetAxis (string _axis) {
		
		if(!inputs.ContainsKey(_axis))
			inputs.Add(_axis, 0.0f);
		
		return inputs[_axis];
	}
	
	public static void SetAxis (string _axis, float _value) {
		
		if(!inputs.ContainsKey (_axis))
			inputs.Add (_axis, 0.0f);
		
		inputs[_axis] = _value;
	}
	
	public static void Reset()
	{
		inputs.Clear ();
	}
	
}
