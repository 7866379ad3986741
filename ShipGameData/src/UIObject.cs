/*
 * The base 2D UI element. It stores position and size as fractions rather than pixels and turns
 * them into pixels only when drawing. With a Parent set, its position is measured inside the
 * parent's pixel rectangle, recursively. Draw chooses between a sprite sub-rectangle, a text
 * string and the whole texture. Init, Update, OnRemove and Draw are virtual hooks that screens
 * such as the pause and victory overlays override.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ShipGameData.Managers;

namespace ShipGameData
{
    public class UIObject
    {
        // Texture == null and Text == "" means this image should not be rendered
        public TextureType TextureID = TextureType.TEXTURE_INVALID;
        public Color RenderColor = Color.White;
        public float Rotation = 0.0f;
        public Vector2 Origin = Vector2.Zero;
        public Rectangle DrawRect = new Rectangle(); // rectangle of the sprite that you want to draw
        public float Depth = 0.0f;
        public string Text = "";
        public Vector2 TextScale = Vector2.One;

        /// <summary>
        /// Position is a fraction of the 1280x720 screen, or of the parent's pixel size when Parent
        /// is set; Size is always a fraction of the screen.
        /// </summary>
        private Vector2 Position = Vector2.Zero;
        private Vector2 Size = Vector2.Zero;
        public UIObject Parent = null;

        public virtual void Init()
        {

        }

        public virtual void Update(GameTime gameTime)
        {

        }

        public virtual void OnRemove()
        {

        }

        /// <summary>
        /// An object with no texture and empty Text is skipped. Otherwise a non-empty DrawRect
        /// wins, then text, then the whole texture, so an object with both text and a texture but
        /// no DrawRect draws only its text.
        /// </summary>
        public virtual void Draw(GameTime gameTime, SpriteBatch SpriteBatch)
        {
            // ASSUMPTION: No texture still means there is text to print
            Texture2D Texture = GlobalManagers.TextureManager.GetTexture(TextureID);
            if (Texture == null)
            {
                if (Text == "")
                    return;
            }

            if (!DrawRect.IsEmpty)
            {
                SpriteBatch.Draw(Texture, GetPosition(), DrawRect, RenderColor, Rotation,
                    Origin, GetTextureScale(Texture), SpriteEffects.None, Depth);
            }
            else if (Text != "")
            {
                SpriteBatch.DrawString(GlobalManagers.UIManager.FontSprite, Text,
                    GetPosition(), RenderColor, Rotation, Origin, TextScale, SpriteEffects.None, Depth);
            }
            else
            {
                SpriteBatch.Draw(Texture, GetPosition(), null, RenderColor, Rotation,
                    Origin, GetTextureScale(Texture), SpriteEffects.None, Depth);
            }
        }

        public void SetPositionByPercent(Vector2 NewPosition)
        {
            Position = NewPosition;
        }

        public void SetSizeByPercent(float Width, float Height)
        {
            Size = new Vector2(Width, Height);
        }

        /// <summary>
        /// Stores the pixel size as a fraction of UIManager's default screen dimensions, and
        /// GetSize later multiplies that fraction by a fixed 1280x720.
        /// </summary>
        public void SetSizeByPixels(int PixelWidth, int PixelHeight)
        {
            // Assumes the default window size
            Size.X = PixelWidth / UIManager.DEFAULT_SCREEN_WIDTH;
            Size.Y = PixelHeight / UIManager.DEFAULT_SCREEN_HEIGHT;
        }

        /// <summary>
        /// Resolves recursively up the Parent chain. Example: Resume at (0.4, 0.5) resolves to
        /// (512, 360). A child of Resume at (0.5, 0.5), with Resume 200x75 pixels, lands at (612,
        /// 397.5).
        /// </summary>
        public Vector2 GetPosition()
        {
            if (Parent == null)
            {
                return ConvertToPixel(Position, 1280, 720);
            }
            else
            {
                Vector2 ParentPosition = Parent.GetPosition();
                Vector2 ParentSize = Parent.GetSize();
                return ParentPosition + ConvertToPixel(Position, (int)ParentSize.X, (int)ParentSize.Y);
            }
        }

        public Vector2 GetSize()
        {
            return ConvertToPixel(Size, 1280, 720);
        }

        public Vector2 ConvertToPixel(Vector2 Vec, int Width, int Height)
        {
            return new Vector2(Vec.X * Width, Vec.Y * Height);
        }

        /// <summary>
        /// Scales the texture so it exactly fills the object's pixel size; a 256-pixel-wide texture
        /// drawn 512 pixels wide gets an X scale of 2.
        /// </summary>
        public Vector2 GetTextureScale(Texture2D Texture)
        {
            Vector2 Size = GetSize();
            return new Vector2(Size.X / Texture.Width, Size.Y / Texture.Height);
        }

        /// <summary>
        /// Has no effect when Parent is set, because only the screen-relative conversion is written
        /// here.
        /// </summary>
        public void SetPositionByPixels(Vector2 NewPosition)
        {
            if (Parent == null)
            {
                Position.X = NewPosition.X / UIManager.DEFAULT_SCREEN_WIDTH;
                Position.Y = NewPosition.Y / UIManager.DEFAULT_SCREEN_HEIGHT;
            }

        }
    }
}
