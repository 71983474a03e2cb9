/*
 * Holds a scene's background layer lists behind a static Instance, which is set in Awake and
 * cleared in OnDestroy, and on Start paints the main camera's clear colour with backgroundColor.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParallaxBackground : MonoBehaviour
{
	public static ParallaxBackground Instance;
	public Color backgroundColor;
	public List<TiledGroundObject> tiledGroundObjectList;
	public List<MovingObject> movingObjectList;
	public List<LayerScaleObject> layerScaleObjectList;
	public List<RandomParticleObject> randomParticleObjectList;

	private void Awake()
	{
		Instance = this;
	}

	private void Update()
	{
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	private void Start()
	{
		Camera.main.backgroundColor = backgroundColor;
	}

	public void LayerScaleAndMove(float rate, float positionx)
	{
	}
}
