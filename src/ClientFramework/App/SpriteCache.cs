/*
 * Lazily created singleton that loads sprites from Resources by path and keeps each result.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ClientFramework.App
{
	public class SpriteCache
	{
		private static SpriteCache _instance;

		private SpriteCache()
		{
		}

		private Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

		public static SpriteCache Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new SpriteCache();
				}
				return _instance;
			}
		}

		public Sprite GetSprite(string path)
		{
			// Each path is loaded once. A null result is cached too.
			if (_sprites.ContainsKey(path)) return _sprites[path];
			Sprite sprite = Resources.Load<Sprite>(path);
			_sprites[path] = sprite;
			return sprite;
		}
	}
}
