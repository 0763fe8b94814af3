// Stand-in for the XNA Framework's content pipeline (the real framework cannot be had here).
// An asset name is a path below the game's folder: a texture is read from its .png, a model (one
// mesh, one part, a BasicEffect) and an effect from their placeholder .x and .fx files. The same
// name gives the same object; a missing file throws.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        private Dictionary<string, object> loaded = new Dictionary<string, object>();

        public ContentManager(IServiceProvider serviceProvider)
        {
        }

        public T Load<T>(string assetName)
        {
            object asset;
            if (!loaded.TryGetValue(assetName, out asset))
                loaded[assetName] = asset = Read(typeof(T), Path.Combine(StorageContainer.TitleLocation, assetName));
            return (T)asset;
        }

        private static object Read(Type type, string path)
        {
            if (type == typeof(Texture2D))
                return new Texture2D(Existing(path + ".png"));
            if (type == typeof(Model))
            {
                Existing(path + ".x");
                return new Model();
            }
            Existing(path + ".fx");
            return new Effect();
        }

        private static string Existing(string file)
        {
            if (!File.Exists(file))
                throw new FileNotFoundException("No content file " + file, file);
            return file;
        }

        public void Unload()
        {
            loaded.Clear();
        }
    }
}
