/*
 * JSON config loaded from resources as PlanesConfig.json, listing plane templates; each template
 * is a group of planes, and each plane has a type, an off-screen position, a fly-away position and
 * an array of road-map points.
 */
using System;
using System.Collections.Generic;
using SyroLio.Configs;
using SyroLio.Data.Serialization;
using UnityEngine;

namespace RBR.Config
{
	[Serializable]
	public sealed class PlaneData
	{
		public PlaneType PlaneType;
		public Vector3 PositionOffScreen;
		public Vector3 PositionFlyAway;
		public Vector3[] RoadMapPoints;
	}

	[Serializable]
	public sealed class PlaneTemplate
	{
		public List<PlaneData> Planes = new List<PlaneData>();
	}

	[Serializable]
	public sealed class PlanesConfig : Config<PlanesConfig, JsonSerializationPolicy>
	{
		public const string FILE_NAME = "PlanesConfig.json";
		public List<PlaneTemplate> PlaneTemplates = new List<PlaneTemplate>();

		public PlanesConfig() : base(FILE_NAME)
		{
		}
	}
}
