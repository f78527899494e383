using System;
using System.IO;
using UnityEngine;
using Xunit;

// The map preview tool (its own scene, MapPreviewMain): its menu lists the areas' map prefabs, and a
// pick loads that map in place of the one before and frames the map camera on it.
public class MapPreviewTests
{
	[Fact]
	public void PickingAMapLoadsItAndFramesTheCamera()
	{
		PlayerRun.fresh(() => {
			StringWriter log = new StringWriter();
			Console.SetError(log);
			Console.SetOut(log);
			Player player = new Player(new StringWriter());
			player.loadScene(Player.MAP_PREVIEW_SCENE);
			player.command("wait 5");
			// A control's answer shows on the frame after the tap.
			player.command("tap Menu Open");
			player.command("wait 1");
			Assert.Contains("GUI Button \"w01_a02\"", player.tree());
			player.command("tap w01_a02");
			player.command("wait 1");
			player.command("tap w01_a01");
			player.command("wait 2");

			Assert.Contains("[MAP]MapDriver.LoadMapPrehabFromResources : Map/w01_a01", log.ToString());
			Transform mapObject = GameObject.Find("MapObject").transform;
			Assert.Equal(1, mapObject.childCount);
			Assert.StartsWith("w01_a01", mapObject.GetChild(0).name);
			Assert.True(MapManager.GetInstance().IsMapVisible());
			Bounds bounds = MapManager.GetInstance().GetMapBoundingBox();
			float range = Mathf.Max(Mathf.Max(bounds.max.x, bounds.max.y), bounds.max.z);
			Vector3 camera = GameObject.Find("MapCamera").transform.position;
			Assert.Equal(new[] { 0f, range, range * 2f }, new[] { camera.x, camera.y, camera.z });
			Assert.DoesNotContain("[Exception]", log.ToString());
		});
	}
}
