/*
 * Starts a scene transition by creating a GameObject named Fader and filling in its Fader
 * settings, setting start last.
 */
using UnityEngine;

public static class Initiate
{
	public static void Fade (string scene, Color col, float damp)
	{
		GameObject go = new GameObject();
		go.name = "Fader";
		go.AddComponent<Fader>();
		Fader fader = go.GetComponent<Fader>();
		fader.fadeDamp = damp;
		fader.fadeScene = scene;
		fader.fadeColor = col;
		fader.start = true;
	}
}
