/*
 * Holds a button title and four state colours; the constructor starts them as an empty title and
 * all black.
 */
using System;
using UnityEngine;

[Serializable]
public class CYTATECNotiButtonProperties {
    public String title;
    public Color normal;
    public Color hover;
    public Color pressed;
    public Color disabled;


	#region constructors
	public CYTATECNotiButtonProperties(){
		title = string.Empty; 
		normal = Color.black;
		hover = Color.black;
		pressed = Color.black;
		disabled = Color.black;
	}
	#endregion

}
