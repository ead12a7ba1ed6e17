using UnityEngine;
using System.Xml;
using VDFramework;


public class XmlReader : MonoBehaviour {
	public XmlReader(){
	
	}

	/// <summary>
	/// Throws if an attribute is missing or not a number; parsing follows the current culture.
	/// </summary>
	public Vector3 getVector3(XmlElement transform){
		Vector3 v3 = Vector3.zero;
		v3.x = float.Parse(transform.GetAttribute("x"));
		v3.y = float.Parse(transform.GetAttribute("y"));
		v3.z = float.Parse(transform.GetAttribute("z"));
		return v3;
	}
	/// <summary>
	/// Same as getVector3 but reads the panlex, panley and panlez attributes.
	/// </summary>
	public Vector3 getPanelVector3(XmlElement transform){
		Vector3 v3 = Vector3.zero;
		v3.x = float.Parse(transform.GetAttribute("panlex"));
		v3.y = float.Parse(transform.GetAttribute("panley"));
		v3.z = float.Parse(transform.GetAttribute("panlez"));
		return v3;
	}
}
