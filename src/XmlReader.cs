/*
 * Builds Vector3 values from an XML element's attributes, reading either the x, y and z attributes
 * or the panlex, panley and panlez ones, and parsing each with float.Parse.
 */
using UnityEngine;
using System.Xml;
using VDFramework;


public class XmlReader : MonoBehaviour {
	public XmlReader(){
	
	}

	public Vector3 getVector3(XmlElement element){
		Vector3 v3 = Vector3.zero;
		// A missing or non-numeric attribute makes float.Parse throw, so no partly filled vector
		// is returned.
		v3.x = float.Parse(element.GetAttribute("x"));
		v3.y = float.Parse(element.GetAttribute("y"));
		v3.z = float.Parse(element.GetAttribute("z"));
		return v3;
	}
	public Vector3 getPanelVector3(XmlElement element){
		Vector3 v3 = Vector3.zero;
		v3.x = float.Parse(element.GetAttribute("panlex"));
		v3.y = float.Parse(element.GetAttribute("panley"));
		v3.z = float.Parse(element.GetAttribute("panlez"));
		return v3;
	}
}
