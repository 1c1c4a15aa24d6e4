/*
 * JSON config loaded from resources as RocketsConfig.json, holding rocket templates, each a list
 * of Vector3 positions.
 */
using System;
using System.Collections.Generic;
using SyroLio.Configs;
using SyroLio.Data.Serialization;
using UnityEngine;

namespace RBR.Config
{
	[Serializable]
	public sealed class RocketTemplate
	{
		public List<Vector3> Rockets = new List<Vector3>();
	}
	
	[Serializable]
	public class  RocketsConfig : Config<RocketsConfig, JsonSerializationPolicy>
	{
		public const string FILE_NAME = "RocketsConfig.json";
		public List<RocketTemplate> RocketTemplates = new List<RocketTemplate>();

		public RocketsConfig() : base(FILE_NAME)
		{
		}
	}
}
