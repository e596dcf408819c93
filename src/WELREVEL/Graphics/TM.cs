using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;


namespace WELREVEL.Graphics
{
    /// <summary>
    /// The Texture container.
    /// </summary>
    static class TM
    {
        /// <summary>
        /// The Texture container.
        /// </summary>
        private static TextureManager TM_;

        /// <summary>
        /// The texture subfolder.
        /// Default is Textures/
        /// </summary>
        public static string TextureFolder { get { return TM_.TextureFolder; } set { TM_.TextureFolder = value; } }
        /// <summary>
        /// The default extension of texture files.
        /// WITH .
        /// </summary>
        public static string DefaultExtension { get { return TM_.DefaultExtension; } set { TM_.DefaultExtension = value; } }

        /// <summary>
        /// Gets a texture by name.
        /// </summary>
        /// <param name="name">Name of the texture</param>
        /// <returns></returns>
        public static Texture2D G(string name)
        {
            // Returns null for a name that was never loaded.
            return TM_[name];
        }
        /// <summary>
        /// Gets a texture by ID.
        /// </summary>
        /// <param name="index">Index of the texture</param>
        /// <returns></returns>
        public static Texture2D G(int index)
        {
            // Any negative index returns the last texture rather than counting from the end. An
            // index at or past Count throws.
            return TM_[index];
        }

        /// <summary>
        /// Set a TextureManager for the TM.
        /// </summary>
        /// <param name="tM">The TextureManager</param>
        public static void SetTextureManager(TextureManager tM) { TM_ = tM; }

        /// <summary>
        /// Load a texture
        /// </summary>
        /// <param name="path">The path in the TextureFolder</param>
        /// <returns></returns>
        public static Texture2D Load(string path) { return TM_.LoadFromContent(path); }
        /// <summary>
        /// Load a texture with a name to fetch it
        /// </summary>
        /// <param name="name">The name, for load with G(string name)</param>
        /// <param name="path">The path in the TextureFolder</param>
        /// <returns></returns>
        public static Texture2D Load(string name, string path) { return TM_.LoadFromContent(name, path); }

        /// <summary>
        /// Dispose all loaded textures.
        /// </summary>
        public static void Dispose() { TM_.Dispose(); }
    }

    /// <summary>
    /// Texture Manager
    /// </summary>
    class TextureManager
    {
		/// <summary>
		/// The GraphicsDevice
		/// </summary>
		GraphicsDevice GD;
		/// <summary>
		/// The folder, where the texture files are.
		/// </summary>
		public string TextureFolder;
        /// <summary>
        /// The folder, where other files hold.
        /// </summary>
        public string DataFolder;
		/// <summary>
		/// The default extension of texture files.
		/// WITH .
		/// </summary>
        public string DefaultExtension; //with "."
		/// <summary>
		/// The content manager.
		/// Needed for LoadFromContent.
		/// </summary>
        ContentManager CM; //Only for LoadFromContent

		/// <summary>
		/// Returns a Texture2D for a name or null.
		/// </summary>
		/// <param name="name">The Name of the Texture2D</param>
		/// <returns></returns>
        public Texture2D this[string name] { get { if (Names.ContainsKey(name)) return Textures[Names[name]]; return null; } }
		/// <summary>
		/// Returns a Texture2D for a value.
		/// </summary>
		/// <param name="i">The ID of the Texture2D</param>
		/// <returns></returns>
        public Texture2D this[int i] { get { if (i < 0) return Textures[Textures.Count - 1]; return Textures[i]; } }
		
		/// <summary>
		/// A list of all Texture2Ds.
		/// </summary>
        public List<Texture2D> Textures = new List<Texture2D>();
	       /// <summary>
		/// The names of the Texture2Ds.
		/// </summary>
        public Dictionary<string, int> Names = new Dictionary<string, int>();

		/// <summary>
		/// Create a new TextureManager
		/// </summary>
		/// <param name="gD">The GraphicsDevice of the Game.</param>
		/// <param name="cM">The ContentManager of the Game. Necessary for the LoadFromContent method.</param>
        public TextureManager(GraphicsDevice gD, ContentManager cM)
        {
            GD = gD;
            CM = cM;
            // Prefixed verbatim to the asset path, so it must end with "/".
            TextureFolder = "Textures/";
            DataFolder = "Data/";
            // Only CheckFileName uses this. LoadFromContent strips extensions, since content
            // assets are loaded by name without one.
            DefaultExtension = ".png";
        }
		/// <summary>
		/// Load a Texture2D and save it with his name.
		/// </summary>
		/// <param name="name">The Name of the Texture2D</param>
		/// <param name="path">The path in the TextureFolder. Use "/" and WITHOUT extension.</param>
		/// <returns>Texture2D</returns>
        public Texture2D LoadFromContent(string name, string path)
        {
            // Without a ContentManager nothing is loaded or stored, and null is returned.
            if (CM != null)
                if (!Names.ContainsKey(name))
                {
                    Textures.Add(CM.Load<Texture2D>(TextureFolder + RemoveExtension(path)));
                    // Names stores indices into Textures, which is only appended to until Dispose,
                    // so these indices stay valid.
                    Names.Add(name, Textures.Count - 1);
                    return Textures[Textures.Count - 1];
                }
                else
                    return this[name];
            return null;
        }
		/// <summary>
		/// Load a Texture2D and NOT save it.
		/// </summary>
		/// <param name="path">The path in the TextureFolder. Use "/" and WITHOUT extension.</param>
		/// <returns>Texture2D</returns>
        public Texture2D LoadFromContent(string path)
        {
            if (CM != null)
            {
                // Unnamed textures are still appended, so they count toward indices and are
                // disposed by Dispose.
                Textures.Add(CM.Load<Texture2D>(TextureFolder + RemoveExtension(path)));
                return Textures[Textures.Count - 1];
            }
            return null;
        }
		/// <summary>
		/// Loading from a file is not supported; always returns null.
		/// </summary>
		/// <param name="name">The Name of the Texture2D</param>
		/// <param name="path">The path in the TextureFolder.</param>
		/// <returns>null</returns>
        public Texture2D LoadFromFile(string name, string path)
        {
            return null;
        }
		/// <summary>
		/// Loading from a file is not supported; always returns null.
		/// </summary>
		/// <param name="path">The path in the TextureFolder.</param>
		/// <returns>null</returns>
        public Texture2D LoadFromFile(string path)
        {
            return null;
        }
        /// <summary>
		/// Loading from a file is not supported; always returns null.
		/// </summary>
		/// <param name="path">The path in the TextureFolder.</param>
		/// <returns>null</returns>
        public Texture2D LoadFromFile2(string path)
        {
            return null;
        }

        /// <summary>
        /// A dot in the fifth- or fourth-from-last position counts as an extension. Paths of five
        /// characters or fewer always get DefaultExtension appended.
        /// </summary>
        string CheckFileName(string path)
        {
            if (path.Length > 5)
                if (path.Substring(path.Length - 5, 1) == @"." || path.Substring(path.Length - 4, 1) == @".")
                    return path;
            return path + DefaultExtension;
        }
        /// <summary>
        /// Strips a four- or three-letter extension, e.g. "sprites/hero.png" becomes
        /// "sprites/hero". Any path with a dot in those positions is cut there.
        /// </summary>
        string RemoveExtension(string path)
        {
            if (path.Length > 5 && path.Substring(path.Length - 5, 1) == ".")
                return path.Substring(0, path.Length - 5);
            else if (path.Length > 4 && path.Substring(path.Length - 4, 1) == ".")
                return path.Substring(0, path.Length - 4);
            return path;
        }

		/// <summary>
		/// Dispose all Texture2Ds.
		/// </summary>
        public void Dispose()
        {
            foreach (var item in Textures)
                item.Dispose();
            // Both collections are cleared, so names and indices from before this call no longer
            // resolve.
            Textures.Clear();
            Names.Clear();
        }
    }
}
