/*
 * Tests Game1's play rules and ClassSprite's collision checks by running the game one frame at a
 * time. The constructor starts a fresh game and takes MonoGame's static list of held keys. Press
 * adds a key for a single RunOneFrame, and Get and Set reach Game1's private fields by reflection,
 * so each test can place sprites, change HP or waves, and read the result. Dispose empties the key
 * list and disposes the game, so the next test starts clean.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

// Only one Game1 may run at a time in the process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsGame1.Tests
{
    /// <summary>
    /// Drives the real Game1 with its real content, one frame at a time, pressing keys through
    /// MonoGame's own key list and reading Game1's private fields.
    /// </summary>
    public class GameTests : IDisposable
    {
        readonly Game1 game = new Game1();
        readonly List<Keys> keys;

        public GameTests()
        {
            // With no fixed step, each RunOneFrame runs exactly one Update, so frame counts in the
            // tests match update counts.
            game.IsFixedTimeStep = false;
            // The tests treat any key in this private static list as held during the next frame.
            keys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // This first frame loads content and runs one Update, so every test starts from a game
            // already in play.
            game.RunOneFrame();
        }

        public void Dispose()
        {
            // The list is static and shared by every test, so a key left in it would leak into the
            // next one.
            keys.Clear();
            game.Dispose();
        }

        T Get<T>(string name) => (T)typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);

        void Set(string name, object value) => typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(game, value);

        /// <summary>
        /// The key is held for exactly one frame and released before any later frame runs.
        /// </summary>
        void Press(Keys key)
        {
            keys.Add(key);
            game.RunOneFrame();
            keys.Remove(key);
        }

        void Frames(int count)
        {
            for (int i = 0; i < count; i++) game.RunOneFrame();
        }

        /// <summary>
        /// Each access reads the field again, and ClassSprite is a class, so setting position or
        /// velocity on the result changes the game's own sprite.
        /// </summary>
        ClassSprite Projectile => Get<ClassSprite>("myProjectile");
        ClassSprite Enemy => Get<ClassSprite>("myEnemy");

        [Fact]
        public void StartLoadsContentCentresTheCharacterAndCountsTheFirstWave()
        {
            ClassSprite character = Get<ClassSprite>("myCharacter");
            Assert.Equal(139, character.texture.Width);
            // 139 / 2 is integer division giving 69, so the expected top-left is (331, 171), which
            // centres the sprite on an 800 by 480 screen.
            Assert.Equal(new Vector2(400 - 139 / 2, 240 - 139 / 2), character.position);
            Assert.Equal(5, Get<int>("myCurrentHP"));
            // 19 waves remain after the constructor's frame.
            Assert.Equal(19, Get<int>("wavesLeft"));
        }

        [Fact]
        public void ArrowKeysAim()
        {
            // Each press runs one frame, and Dir keeps its value after the key is released.
            foreach (var (key, dir) in new[] { (Keys.Up, 1), (Keys.Down, 0), (Keys.Right, 2), (Keys.Left, 3) })
            {
                Press(key);
                Assert.Equal(dir, Get<int>("Dir"));
            }
        }

        [Fact]
        public void EnterFiresTheAimedWayAndTheProjectileStopsAtTheEdge()
        {
            // The enemy is moved far off and given a nonzero velocity so it is not respawned and
            // cannot meet the projectile.
            Enemy.position = new Vector2(-1000, -1000);
            Enemy.velocity = new Vector2(0, -1);
            Press(Keys.Up);
            Press(Keys.Enter);
            Assert.Equal(new Vector2(0, -10), Projectile.velocity);
            // The shot moved once in the frame it was fired, from (375, 215) up to (375, 205).
            Assert.Equal(new Vector2(375, 215 - 10), Projectile.position);

            // From y 205 at 10 per frame it reaches 5 after 20 frames; the next step would pass
            // the top, so it stops there, inside 0 to 9.
            Frames(30);
            Assert.Equal(Vector2.Zero, Projectile.velocity);
            Assert.Equal(375, Projectile.position.X);
            Assert.InRange(Projectile.position.Y, 0, 9);
        }

        [Fact]
        public void AStoppedEnemySpawnsOnAnEdgeWalkingToTheCentreAndUsesAWave()
        {
            Enemy.velocity = Vector2.Zero;
            int wavesLeft = Get<int>("wavesLeft"), frames = 0;
            // The 50-frame bound makes a spawn that never comes fail the assertions instead of
            // looping forever.
            while (Enemy.velocity == Vector2.Zero && frames < 50)
            {
                game.RunOneFrame();
                frames++;
            }

            // Every frame counted, including the one that spawned, used one wave.
            Assert.Equal(wavesLeft - frames, Get<int>("wavesLeft"));
            Assert.Equal(2, Enemy.velocity.Length());
            // The enemy moved once in the frame it spawned, so one step back gives where it
            // appeared.
            Vector2 spawn = Enemy.position - Enemy.velocity;
            // 87 and 85 are taken as the enemy's width and height, so the last two checks mean it
            // touches the right or bottom edge.
            Assert.True(spawn.X == 0 || spawn.Y == 0 || spawn.X + 87 == 800 || spawn.Y + 85 == 480, $"spawned at {spawn}");
            // A positive dot product only means the step has some component toward the centre
            // (400, 240).
            Assert.True(Vector2.Dot(Enemy.velocity, new Vector2(400, 240) - spawn) > 0, $"walks {Enemy.velocity} from {spawn}");
        }

        [Fact]
        public void TheProjectileMeetingTheEnemyStopsBoth()
        {
            Enemy.position = Vector2.Zero;
            Enemy.velocity = new Vector2(2, 0);
            // The projectile at (20, 20) lies inside the enemy's box at the origin, so the two
            // overlap this frame.
            Projectile.position = new Vector2(20, 20);
            Projectile.velocity = new Vector2(0, 1);
            game.RunOneFrame();
            Assert.Equal(Vector2.Zero, Enemy.velocity);
            Assert.Equal(Vector2.Zero, Projectile.velocity);

            Enemy.velocity = new Vector2(2, 0); // the next enemy walks over the stopped, unseen projectile
            game.RunOneFrame();
            Assert.Equal(new Vector2(2, 0), Enemy.velocity);
        }

        [Fact]
        public void AnEnemyReachingTheCharacterCostsOneHPAndTheNextWaveSpawns()
        {
            // The enemy's right edge starts at 330, one pixel short of the character's left edge
            // at 331; one step of 2 makes them overlap by one pixel, because touching edges alone
            // is not a hit.
            Enemy.position = new Vector2(331 - 87 - 1, 171);
            Enemy.velocity = new Vector2(2, 0);
            int wavesLeft = Get<int>("wavesLeft");
            game.RunOneFrame();
            Assert.Equal(4, Get<int>("myCurrentHP"));
            Assert.Equal(Vector2.Zero, Enemy.velocity);

            // The enemy is now stopped, so the next frame spawns another one and uses a wave.
            game.RunOneFrame();
            Assert.Equal(wavesLeft - 1, Get<int>("wavesLeft"));
        }

        [Fact]
        public void TheHPBarFillsItsShareOfTheFrame()
        {
            Set("myCurrentHP", 3);
            Enemy.velocity = Vector2.Zero; // a stopped enemy is not drawn, so it can't cross the bar's row
            var target = new RenderTarget2D(game.GraphicsDevice, 800, 480);
            game.GraphicsDevice.SetRenderTarget(target);
            // Draw is protected, so reflection calls it to render one frame into the target
            // outside the normal frame loop.
            typeof(Game1).GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game, new object[] { new GameTime() });
            game.GraphicsDevice.SetRenderTarget(null);
            var pixels = new Color[800 * 480];
            target.GetData(pixels);
            target.Dispose();

            // Row 11 crosses the HP bar; the last green pixel ends the fill, and the last pixel
            // that is not the clear colour ends the bar's frame.
            Color[] row = pixels.Skip(11 * 800).Take(800).ToArray();
            int green = Array.LastIndexOf(row, Color.Green) + 1;
            int frame = Array.FindLastIndex(row, c => c != Color.CornflowerBlue) + 1;
            Assert.Equal(200, frame);
            // With 3 of 5 HP, 200 * 3 / 5 gives a fill 120 pixels wide.
            Assert.Equal(frame * 3 / 5, green);
        }

        [Fact]
        public void NoHPLeftEndsTheRound()
        {
            Set("myCurrentHP", 0);
            game.RunOneFrame();
            Assert.Equal(0, Get<int>("gameState"));
        }

        [Fact]
        public void TheLastWaveWinsAndTheRoundStaysWon()
        {
            // With no waves left, one frame is enough to finish the round.
            Set("wavesLeft", 0);
            game.RunOneFrame();
            Assert.Equal(0, Get<int>("gameState"));

            int hp = Get<int>("myCurrentHP");
            // If 300 more frames leave both the state and HP unchanged, no enemy reaches the
            // character after the win.
            Frames(300);
            Assert.Equal(0, Get<int>("gameState"));
            Assert.Equal(hp, Get<int>("myCurrentHP"));
        }

        [Fact]
        public void EscapeExits()
        {
            bool exiting = false;
            // The handler records whether the Escape frame made the game exit.
            game.Exiting += (sender, args) => exiting = true;
            Press(Keys.Escape);
            Assert.True(exiting);
        }

        [Fact]
        public void CollidesOnOverlapButNotOnTouchingEdges()
        {
            var texture = new Texture2D(game.GraphicsDevice, 10, 10);
            var screen = new Vector2(100, 100);
            var a = new ClassSprite(texture, Vector2.Zero, screen);
            // Both boxes are 10 by 10, so a sprite at (9, 9) shares one pixel with the one at the
            // origin; at (10, 0) or (0, 10) they share only an edge, which is not a collision.
            Assert.True(a.Collides(new ClassSprite(texture, new Vector2(9, 9), screen)));
            Assert.False(a.Collides(new ClassSprite(texture, new Vector2(10, 0), screen)));
            Assert.False(a.Collides(new ClassSprite(texture, new Vector2(0, 10), screen)));
        }

        [Fact]
        public void CollidesWithWallWhenTheNextStepPassesAnyEdge()
        {
            var texture = new Texture2D(game.GraphicsDevice, 10, 10);
            var screen = new Vector2(100, 100);
            foreach (var (position, velocity) in new[] {
                (new Vector2(0, 50), new Vector2(-1, 0)), (new Vector2(50, 0), new Vector2(0, -1)),
                (new Vector2(90, 50), new Vector2(1, 0)), (new Vector2(50, 90), new Vector2(0, 1)) })
            {
                // Each case sits against one edge of the 100 by 100 screen and moves one pixel
                // outward, so its next step would cross that edge.
                Assert.True(new ClassSprite(texture, position, screen) { velocity = velocity }.CollidesWithWall(), $"{position} {velocity}");
            }

            // Resting in the corner with zero velocity is not a wall hit, because the next step
            // stays inside.
            Assert.False(new ClassSprite(texture, new Vector2(90, 90), screen).CollidesWithWall());
            Assert.False(new ClassSprite(texture, new Vector2(45, 45), screen) { velocity = new Vector2(1, 1) }.CollidesWithWall());
        }
    }
}
