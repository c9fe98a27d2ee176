/*
 * Treats each sprite as a box the size of its texture, with its top-left corner at position and
 * velocity added on each Move. Collides tests whether two boxes overlap, and CollidesWithWall
 * tests whether the next step would leave the screen size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WindowsGame1
{
    class ClassSprite
    {
        public Texture2D texture;
        public Vector2 position;
        public Vector2 velocity = Vector2.Zero;
        Vector2 screenSize;

        /// <summary>
        /// screenSize is only used by CollidesWithWall and should be the viewport size in pixels.
        /// </summary>
        public ClassSprite(Texture2D texture, Vector2 position, Vector2 screenSize)
        {
            this.texture = texture;
            this.position = position;
            this.screenSize = screenSize;
        }
        public void Move()
        {
            position += velocity;
        }
        public bool Collides(ClassSprite other)
        {
            // The comparisons are strict, so boxes that only touch don't collide: at X=0 with
            // width 50 against another at X=50, 50 > 50 is false.
            return ((position.X + texture.Width) > other.position.X &&
                position.X < (other.position.X + other.texture.Width) &&
                (position.Y + texture.Height) > other.position.Y &&
                position.Y < (other.position.Y + other.texture.Height));
        }

        //for wall collision
        public bool CollidesWithWall()
        {
            // Adds velocity without moving, so this looks one step ahead: with screen width 800,
            // X=745, width 50 and velocity 10, 805 > 800 is true.
            return ((((position.X + texture.Width + velocity.X) > screenSize.X) ||
                ((position.Y + texture.Height + velocity.Y) > screenSize.Y) ||
                (position.X + velocity.X) < 0 ||
                (position.Y + velocity.Y) < 0));
        }
    }
}
