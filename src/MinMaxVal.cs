/*
 * Holds a pair of boxed bounds plus anti-cheat integer copies of them, and interpolates linearly
 * between the integer copies.
 */
using System;
using UnityEngine;

public struct MinMaxVal {
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _iMin;
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _iMax;

	private object _Min;
	private object _Max;

	public MinMaxVal(object a, object b) {
		this._Min = a;
		this._Max = b;

		// Bounds that are not int store 0 here, so Min, Max and interpolation see 0 while MinVal
		// and MaxVal keep the original objects.
		this._iMin = (a.GetType() == typeof(int)) ? (int)a : 0;
		this._iMax = (b.GetType() == typeof(int)) ? (int)b : 0;
	}

	public int Min {
		get {
			return this._iMin;
		}
	}

	public int Max {
		get {
			return this._iMax;
		}
	}

	public object MinVal {
		get {
			return this._Min;
		}
	}

	public object MaxVal {
		get {
			return this._Max;
		}
	}

	public Type GetValueType() {
		// The type comes from the min bound only.
		return this._Min.GetType();
	}

	public float GetInterpolatedParamsValue(float levelGrowth) {
		int minvalue = this.Min;
		int maxvalue = this.Max;
		// Example: Min 10, Max 20, levelGrowth 0.5 gives 10 + 10 * 0.5 = 15.
		return minvalue + (maxvalue - minvalue) * levelGrowth;
	}
}
