// Stand-in for the uniSWF runtime (pumpkin.swf): the shared materials that bitmaps and tiles draw with.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace pumpkin.swf
{
	public class TextureManager
	{
		public static TextureFormat textureFormat = TextureFormat.RGBA32;
		public static Shader baseBitmapShader = Shader.Find("Unlit/Transparent");

		public static readonly TextureManager instance = new TextureManager();

		// A material made for one owner; it lives until purged once its owner is gone.
		public class MaterialReference
		{
			public Material material;
			public WeakReference owner;
			public int createdFrame;
		}

		protected readonly List<MaterialReference> _dynamicMaterials = new List<MaterialReference>();

		public MaterialReference createDynamicMaterialReference(Shader shader, object owner)
		{
			var r = new MaterialReference();
			r.material = new Material(shader);
			r.owner = new WeakReference(owner);
			r.createdFrame = Time.frameCount;
			_dynamicMaterials.Add(r);
			return r;
		}

		// Drops the dynamic materials whose owner is gone (all of them when force is set) and
		// that are at least minAgeFrames old.
		public void purgeDynamicMaterials(int minAgeFrames, bool force)
		{
			_dynamicMaterials.RemoveAll(r => (force || !r.owner.IsAlive) && Time.frameCount - r.createdFrame >= minAgeFrames);
		}
	}
}
