/*
 * Shows the parent object's name in this object's Text component.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelNum : MonoBehaviour 
{
	private void Start()
	{
		gameObject.GetComponent<Text>().text = gameObject.transform.parent.name;
	}
}
