// Stand-in for the XNA Framework's graphics types (the real framework cannot be had here).
// Only what the game calls. The back buffer is a System.Drawing bitmap: Clear and SpriteBatch draw
// into it; 3D drawing (buffers, effects, models) is accepted and draws nothing.
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Bitmap = System.Drawing.Bitmap;
using TextureBrush = System.Drawing.TextureBrush;
using GdiGraphics = System.Drawing.Graphics;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum DeviceType { Hardware }
    public enum ShaderProfile { PS_2_0 }
    public enum CullMode { None }
    public enum TextureAddressMode { Wrap }
    public enum ResourceUsage { None }
    public enum ResourceManagementMode { Automatic }
    public enum IndexElementSize { ThirtyTwoBits }
    public enum PrimitiveType { TriangleList }
    public enum SpriteBlendMode { AlphaBlend }
    public enum SpriteSortMode { FrontToBack }
    public enum SaveStateMode { None }

    /// <summary>The one adapter reports Shader Model 2.0.</summary>
    public class GraphicsAdapter
    {
        public static IList<GraphicsAdapter> Adapters { get { return new[] { new GraphicsAdapter() }; } }

        public GraphicsDeviceCapabilities GetCapabilities(DeviceType deviceType)
        {
            return new GraphicsDeviceCapabilities();
        }
    }

    public class GraphicsDeviceCapabilities
    {
        /// <summary>
        /// Fixed in this stub, whatever the machine's card supports; XNA reports the real adapter's
        /// profile.
        /// </summary>
        public ShaderProfile MaxPixelShaderProfile { get { return ShaderProfile.PS_2_0; } }
    }

    public struct Viewport
    {
        public int X, Y, Width, Height;
        public float MinDepth, MaxDepth;
    }

    public class RenderState
    {
        public CullMode CullMode { get; set; }
        public bool DepthBufferEnable { get; set; }
        public bool AlphaBlendEnable { get; set; }
        public bool AlphaTestEnable { get; set; }
    }

    public class SamplerState
    {
        public TextureAddressMode AddressU { get; set; }
        public TextureAddressMode AddressV { get; set; }
    }

    public class VertexStream
    {
        public VertexBuffer VertexBuffer { get; private set; }

        /// <summary>
        /// The offset and stride are ignored here; XNA reads vertices from that byte offset with
        /// that stride.
        /// </summary>
        public void SetSource(VertexBuffer vb, int offsetInBytes, int vertexStride)
        {
            VertexBuffer = vb;
        }
    }

    public class GraphicsDevice
    {
        public Viewport Viewport { get; set; }
        public RenderState RenderState { get; private set; }
        public SamplerState[] SamplerStates { get; private set; }
        public VertexStream[] Vertices { get; private set; }
        public VertexDeclaration VertexDeclaration { get; set; }
        public IndexBuffer Indices { get; set; }

        /// <summary>What the window shows; tests read its pixels.</summary>
        public Bitmap BackBuffer { get; private set; }

        internal GraphicsDevice(int width, int height)
        {
            BackBuffer = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            Viewport = new Viewport { Width = width, Height = height, MaxDepth = 1 };
            RenderState = new RenderState();
            SamplerStates = new[] { new SamplerState() };
            Vertices = new[] { new VertexStream() };
        }

        /// <summary>Fills the current viewport.</summary>
        public void Clear(Color color)
        {
            using (GdiGraphics g = GdiGraphics.FromImage(BackBuffer))
            using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B)))
            {
                g.CompositingMode = CompositingMode.SourceCopy;
                g.FillRectangle(brush, Viewport.X, Viewport.Y, Viewport.Width, Viewport.Height);
            }
        }

        /// <summary>
        /// Draws nothing in this stub, unlike XNA, which renders the indexed triangles.
        /// </summary>
        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primitiveCount)
        {
        }
    }

    public struct VertexElement
    {
    }

    public struct VertexPositionNormalTexture
    {
        public Vector3 Position;
        public Vector3 Normal;
        public Vector2 TextureCoordinate;

        public const int SizeInBytes = 32;
        /// <summary>
        /// Three empty elements: unlike XNA's, they describe no position, normal or
        /// texture-coordinate layout.
        /// </summary>
        public static readonly VertexElement[] VertexElements = new VertexElement[3];
    }

    public class VertexDeclaration
    {
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements)
        {
        }
    }

    /// <summary>Keeps a copy of the data last set, as the device would.</summary>
    public class VertexBuffer
    {
        private Array data;

        public VertexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, ResourceUsage usage, ResourceManagementMode resourceManagementMode)
        {
        }

        public void SetData<T>(T[] data) where T : struct
        {
            this.data = (T[])data.Clone();
        }

        public void GetData<T>(T[] data) where T : struct
        {
            Array.Copy(this.data, data, data.Length);
        }
    }

    public class IndexBuffer
    {
        public IndexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, ResourceUsage usage, ResourceManagementMode resourceManagementMode, IndexElementSize elementSize)
        {
        }

        /// <summary>
        /// Discards the indices in this stub, where XNA stores them in the buffer.
        /// </summary>
        public void SetData<T>(T[] data) where T : struct
        {
        }
    }

    public class Texture
    {
    }

    public class Texture2D : Texture
    {
        internal Bitmap Bitmap { get; private set; }

        public int Width { get { return Bitmap.Width; } }
        public int Height { get { return Bitmap.Height; } }

        internal Texture2D(string pngFile)
        {
            using (System.Drawing.Image image = System.Drawing.Image.FromFile(pngFile))
            {
                Bitmap = new Bitmap(image);
            }
        }

        /// <summary>Row by row, for a texture of Color.</summary>
        public void GetData<T>(T[] data) where T : struct
        {
            // Only Color works here: any other element type throws InvalidCastException, while XNA
            // accepts other structs whose size matches the texture's format.
            Color[] colors = (Color[])(object)data;
            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    System.Drawing.Color c = Bitmap.GetPixel(x, y);
                    colors[x + y * Width] = new Color(c.R, c.G, c.B, c.A);
                }
            }
        }
    }

    /// <summary>Draws at once, offset to and clipped by the device's viewport, tinted by the colour.</summary>
    public class SpriteBatch
    {
        private GraphicsDevice device;
        private GdiGraphics target;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            device = graphicsDevice;
        }

        public void Begin()
        {
            Begin(SpriteBlendMode.AlphaBlend);
        }

        /// <summary>
        /// The sort and state modes are ignored: sprites go to the back buffer at once, in call
        /// order, rather than being sorted and drawn at End as in XNA.
        /// </summary>
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            Begin(blendMode);
        }

        public void Begin(SpriteBlendMode blendMode)
        {
            Viewport v = device.Viewport;
            target = GdiGraphics.FromImage(device.BackBuffer);
            target.SetClip(new System.Drawing.Rectangle(v.X, v.Y, v.Width, v.Height));
            target.TranslateTransform(v.X, v.Y);
            target.InterpolationMode = InterpolationMode.NearestNeighbor;
            target.PixelOffsetMode = PixelOffsetMode.Half;
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            Draw(texture, destinationRectangle, new Rectangle(0, 0, texture.Width, texture.Height), color);
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color)
        {
            Rectangle source = sourceRectangle ?? new Rectangle(0, 0, texture.Width, texture.Height);
            // Truncates the position to whole pixels, while XNA places sprites at fractional
            // positions.
            Draw(texture, new Rectangle((int)position.X, (int)position.Y, source.Width, source.Height), source, color);
        }

        private void Draw(Texture2D texture, Rectangle destination, Rectangle source, Color color)
        {
            float[][] tint =
            {
                new float[] { color.R / 255f, 0, 0, 0, 0 },
                new float[] { 0, color.G / 255f, 0, 0, 0 },
                new float[] { 0, 0, color.B / 255f, 0, 0 },
                new float[] { 0, 0, 0, color.A / 255f, 0 },
                new float[] { 0, 0, 0, 0, 1 }
            };
            // Only the source part is tinted: tinting goes through the whole image it is given.
            using (Bitmap part = texture.Bitmap.Clone(new System.Drawing.Rectangle(source.X, source.Y, source.Width, source.Height), PixelFormat.Format32bppArgb))
            using (Bitmap tinted = new Bitmap(source.Width, source.Height, PixelFormat.Format32bppArgb))
            using (GdiGraphics tinting = GdiGraphics.FromImage(tinted))
            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(new ColorMatrix(tint));
                tinting.PixelOffsetMode = PixelOffsetMode.Half;
                tinting.DrawImage(part, new System.Drawing.Rectangle(0, 0, source.Width, source.Height),
                    0, 0, source.Width, source.Height, System.Drawing.GraphicsUnit.Pixel, attributes);
                // A brush scaled to the destination: Mono's DrawImage fades a stretched image out
                // towards its edges.
                using (TextureBrush brush = new TextureBrush(tinted))
                {
                    brush.TranslateTransform(destination.X, destination.Y);
                    brush.ScaleTransform((float)destination.Width / source.Width, (float)destination.Height / source.Height);
                    target.FillRectangle(brush, destination.X, destination.Y, destination.Width, destination.Height);
                }
            }
        }

        public void End()
        {
            target.Dispose();
        }
    }

    public class EffectPool
    {
    }

    public class EffectParameter
    {
        public object Value { get; private set; }

        public void SetValue(bool value) { Value = value; }
        public void SetValue(int value) { Value = value; }
        public void SetValue(float value) { Value = value; }
        public void SetValue(float[] value) { Value = value; }
        public void SetValue(Vector3 value) { Value = value; }
        public void SetValue(Vector4 value) { Value = value; }
        public void SetValue(Matrix value) { Value = value; }
        public void SetValue(Texture value) { Value = value; }
    }

    public class EffectPass
    {
        public void Begin() { }
        public void End() { }
    }

    public class EffectTechnique
    {
        public string Name { get; private set; }
        public IList<EffectPass> Passes { get; private set; }

        internal EffectTechnique(string name)
        {
            Name = name;
            Passes = new[] { new EffectPass() };
        }
    }

    /// <summary>Has every parameter and technique that is asked for by name.</summary>
    public class EffectCollection<T>
    {
        private Dictionary<string, T> items = new Dictionary<string, T>();
        private Func<string, T> create;

        internal EffectCollection(Func<string, T> create)
        {
            this.create = create;
        }

        /// <summary>
        /// An unknown name creates a new entry in this stub; XNA returns null for a name the effect
        /// does not have.
        /// </summary>
        public T this[string name]
        {
            get
            {
                T item;
                if (!items.TryGetValue(name, out item))
                    items[name] = item = create(name);
                return item;
            }
        }
    }

    public class Effect
    {
        public EffectCollection<EffectParameter> Parameters { get; private set; }
        public EffectCollection<EffectTechnique> Techniques { get; private set; }
        public EffectTechnique CurrentTechnique { get; set; }

        internal Effect()
        {
            Parameters = new EffectCollection<EffectParameter>(name => new EffectParameter());
            Techniques = new EffectCollection<EffectTechnique>(name => new EffectTechnique(name));
            // Here the current technique is one named Default; XNA starts with the first technique
            // in the effect.
            CurrentTechnique = Techniques["Default"];
        }

        public void Begin() { }
        public void End() { }
    }

    public class BasicEffect : Effect
    {
        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
        public Vector3 DiffuseColor { get; set; }
        public Vector3 AmbientLightColor { get; set; }
        public Texture2D Texture { get; set; }
        public bool TextureEnabled { get; set; }

        public BasicEffect(GraphicsDevice device, EffectPool effectPool)
        {
        }

        /// <summary>
        /// Does nothing here, while XNA's sets up three directional lights; the properties above
        /// are only stored and change no drawing.
        /// </summary>
        public void EnableDefaultLighting() { }
    }

    public class ModelMeshPart
    {
        public Effect Effect { get; set; }
    }

    public class ModelMesh
    {
        public IList<ModelMeshPart> MeshParts { get; private set; }

        public IEnumerable<Effect> Effects
        {
            get
            {
                foreach (ModelMeshPart part in MeshParts)
                    yield return part.Effect;
            }
        }

        internal ModelMesh()
        {
            MeshParts = new[] { new ModelMeshPart { Effect = new BasicEffect(null, null) } };
        }

        public void Draw() { }
    }

    /// <summary>One mesh of one part with a BasicEffect.</summary>
    public class Model
    {
        public IList<ModelMesh> Meshes { get; private set; }

        internal Model()
        {
            Meshes = new[] { new ModelMesh() };
        }
    }
}
