using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace WindowsGame1
{
    /// <summary>
    /// Runs the game loop: Update moves the projectile and one enemy at a time and counts waves,
    /// and Draw also ends the round by setting gameState to 0 on a win or loss.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        ClassSprite myCharacter;
        ClassSprite myEnemy;
        ClassSprite myProjectile;
        SpriteFont Font1;
        Texture2D myProjectileTexture, myCharacterTexture, myEnemyTexture, myHPBar;
        Texture2D myArrowDownTexture, myArrowUpTexture, myArrowLeftTexture, myArrowRightTexture;
        KeyboardState oldState;
        /// <summary>
        /// The width and height values are texture sizes in pixels (the arrow ones for the up and
        /// down arrows, the side arrow ones for left and right), used only to center sprites and
        /// place arrows; they must match the loaded images or centering drifts.
        /// </summary>
        int myCurrentHP = 5, characterWidth = 139, characterHeight = 139, enemyWidth = 87, enemyHeight = 85;
        int projectileWidth = 50, projectileHeight = 50, arrowWidth = 50, arrowHeight = 34, sideArrowWidth = 34, sideArrowHeight = 50;
        /// <summary>
        /// Dir is 0 down, 1 up, 2 right, 3 left; gameState is 1 while playing; wavesLeft counts the
        /// waves still to spawn; spawnSide holds the last random spawn side.
        /// </summary>
        int Dir = 3, gameState = 1, wavesLeft = 20 , spawnSide =0;
        public Game1() 
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }
        protected override void Initialize()
        {
            base.Initialize();
        }
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            myProjectileTexture = Content.Load<Texture2D>("fishbone");
            myCharacterTexture = Content.Load<Texture2D>("MIMI");
            myEnemyTexture = Content.Load<Texture2D>("SMALL");

            myArrowDownTexture = Content.Load<Texture2D>("arrow_down");
            myArrowUpTexture = Content.Load<Texture2D>("arrow_up");
            myArrowLeftTexture = Content.Load<Texture2D>("arrow_left");
            myArrowRightTexture = Content.Load<Texture2D>("arrow_right");
            
            myHPBar = Content.Load<Texture2D>("HPBar");

            Font1 = Content.Load<SpriteFont>("Courier New");

            // The projectile starts centered on the character, with half the window size minus
            // half its own size, so 800x480 gives (375, 215).
            myProjectile = new ClassSprite(myProjectileTexture, new Vector2((Window.ClientBounds.Width / 2) - (projectileWidth / 2), (Window.ClientBounds.Height / 2) - (projectileHeight / 2)), new Vector2(graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height));            
            myCharacter = new ClassSprite(myCharacterTexture, new Vector2((Window.ClientBounds.Width / 2) - (characterWidth/2), (Window.ClientBounds.Height / 2) - (characterHeight/2)), new Vector2(graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height));
            // The enemy starts with zero velocity, which makes the first Update spawn it on an
            // edge.
            myEnemy = new ClassSprite(myEnemyTexture, new Vector2(0,0), new Vector2(graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height));
        }
        protected override void UnloadContent()
        {
        }
        protected override void Update(GameTime gameTime)
        {
            GamePadState gamePad1State = GamePad.GetState(PlayerIndex.One);
            if (gamePad1State.Buttons.Back == ButtonState.Pressed) Exit();
            KeyboardState keyState = Keyboard.GetState();
            // This chain is one else-if, so only the first held key counts each frame, and Enter
            // fires once as it goes down, only while no arrow key is held.
            if (keyState.IsKeyDown(Keys.Escape)) Exit();
        
            else if (keyState.IsKeyDown(Keys.Up))
            {
                    Dir = 1;
            }

            else if (keyState.IsKeyDown(Keys.Down))
            {
                    Dir = 0;
            }

            else if (keyState.IsKeyDown(Keys.Right))
            {
                    Dir = 2;
            }

            else if (keyState.IsKeyDown(Keys.Left))
            {
                    Dir = 3;
            }

            else if (keyState.IsKeyDown(Keys.Enter) && oldState.IsKeyUp(Keys.Enter))
            {
                        // Firing always resets the projectile to the center first, so pressing
                        // Enter again restarts the shot.
                        if (Dir == 0)
                        {
                            myProjectile.position = new Vector2((Window.ClientBounds.Width / 2) - (projectileWidth / 2), (Window.ClientBounds.Height / 2) - (projectileHeight / 2));
                            myProjectile.velocity = new Vector2(0, 10);
                        }

                        else if (Dir == 1)
                        {
                            myProjectile.position = new Vector2((Window.ClientBounds.Width / 2) - (projectileWidth / 2), (Window.ClientBounds.Height / 2) - (projectileHeight / 2));
                            myProjectile.velocity = new Vector2(0, -10);
                        }

                        else if (Dir == 2)
                        {
                            myProjectile.position = new Vector2((Window.ClientBounds.Width / 2) - (projectileWidth / 2), (Window.ClientBounds.Height / 2) - (projectileHeight / 2));
                            myProjectile.velocity = new Vector2(10, 0);
                        }

                        else if (Dir == 3)
                        {
                            myProjectile.position = new Vector2((Window.ClientBounds.Width / 2) - (projectileWidth / 2), (Window.ClientBounds.Height / 2) - (projectileHeight / 2));
                            myProjectile.velocity = new Vector2(-10, 0);
                        }
                    
            }
            oldState = keyState;

            // Once Draw has ended the round (gameState is 0), nothing spawns, moves or hits any
            // more.
            if (gameState == 0) return;

            //random method
            Random random = new Random();

            //when amongus first shows up
            if (myEnemy.velocity == new Vector2(0, 0))
            {
                //randomly throws the astronaut in the game
                spawnSide = random.Next(4);

                //takes to the win screen
                wavesLeft--;

                if (spawnSide == 0)
                {
                    //amongus spawns on the bottom of the window
                    myEnemy.position = new Vector2((Window.ClientBounds.Width / 2) - (enemyWidth / 2), Window.ClientBounds.Height - (enemyHeight));

                    //makes him come up
                    myEnemy.velocity = new Vector2(0, -2);
                }

                else if (spawnSide == 1)
                {
                    //amongus spawns on the top of the window
                    myEnemy.position = new Vector2((Window.ClientBounds.Width / 2) - (enemyWidth / 2), 0);

                    //makes him go down
                    myEnemy.velocity = new Vector2(0, 2);
                }

                else if (spawnSide == 2)
                {
                    //amongus spawns on the right side of the window
                    myEnemy.position = new Vector2(Window.ClientBounds.Width - (enemyWidth), (Window.ClientBounds.Height / 2) - (enemyHeight / 2));

                    //makes him go to the left
                    myEnemy.velocity = new Vector2(-2, 0);
                }

                else if (spawnSide == 3)
                {
                    //amongus spawns on the left side of the window
                    myEnemy.position = new Vector2(0, (Window.ClientBounds.Height / 2) - (enemyHeight / 2));

                    //makes him go right
                    myEnemy.velocity = new Vector2(2, 0);
                }

            }

            // Moving happens before the collision checks, so each check sees this frame's
            // positions.
            myProjectile.Move();
            myEnemy.Move();


            // Stopping the enemy both hides it and triggers a new spawn next frame; as it spawns
            // away from the character, each hit costs one HP only once.
            if (myEnemy.Collides(myCharacter))
            {
                
                myEnemy.velocity = new Vector2(0, 0);
                myCurrentHP -= 1;
            }

            // A hit by the moving projectile stops both, which hides both until the next spawn and
            // the next shot; a stopped, unseen projectile hits nothing.
            if (myProjectile.velocity != new Vector2(0, 0) && myEnemy.Collides(myProjectile))
            {
                myEnemy.velocity = new Vector2(0, 0);
                myProjectile.velocity = new Vector2(0, 0);
            }

            // The wall check looks one step ahead, so the projectile stops just before it would
            // leave the viewport.
            if (myProjectile.CollidesWithWall())
            {
                myProjectile.velocity = new Vector2(0, 0);
            }
            base.Update(gameTime);
        }
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.BackToFront, SaveStateMode.SaveState);

            // Once gameState is 0, the playfield is no longer drawn and Update stops the round's
            // play.
            if (gameState == 1)
            {

                //if fishbone velocity is not zero
                //then draw out fishbone
                if (myProjectile.velocity != new Vector2(0, 0))
                {
                    //draw fishbone
                    spriteBatch.Draw(myProjectile.texture, myProjectile.position, Color.White);
                }

                //this is the same thing but this is for mimi
                Rectangle DestRect = new Rectangle((Window.ClientBounds.Width / 2) - (characterWidth / 2), (Window.ClientBounds.Height / 2) - (characterHeight / 2), characterWidth, characterHeight);

                // Each arrow sits one pixel beyond the character's edge on the chosen side.
                if (Dir == 0)
                {
                    //this portion is for the mimi animation so if dir = 0,
                    //which is down, it will draw mimi and then
                    //the arrow pointing down
                    spriteBatch.Draw(myCharacter.texture, DestRect, Color.White);
                    spriteBatch.Draw(myArrowDownTexture, new Vector2((Window.ClientBounds.Width / 2) - (arrowWidth / 2), DestRect.Y + 1 + characterHeight), Color.White);
                }

                else if (Dir == 1)
                {
                    //this portion is for the mimi animation so if dir = 1, 
                    //which is up, it will draw mimi and then
                    //the arrow pointing up
                    spriteBatch.Draw(myCharacter.texture, DestRect, Color.White);
                    spriteBatch.Draw(myArrowUpTexture, new Vector2((Window.ClientBounds.Width / 2) - (arrowWidth / 2), DestRect.Y - 1 - arrowHeight), Color.White);
                    
                }

                else if (Dir == 3)
                {
                    //this portion is for the mimi animation so if dir = 3,
                    //which is left, it will draw mimi and then
                    //the arrow pointing left
                    spriteBatch.Draw(myCharacter.texture, DestRect, Color.White);
                    spriteBatch.Draw(myArrowLeftTexture, new Vector2(DestRect.X - 1 - sideArrowWidth, (Window.ClientBounds.Height / 2) - (sideArrowHeight / 2)), Color.White);
                }

                else if (Dir == 2)
                {
                    //this portion is for the mimi animation so if dir = 2, 
                    //which is right, it will draw mimi and then
                    //the arrow pointing right
                    spriteBatch.Draw(myCharacter.texture, DestRect, Color.White);
                    spriteBatch.Draw(myArrowRightTexture, new Vector2(DestRect.X + 1 + characterWidth, (Window.ClientBounds.Height / 2) - (sideArrowHeight / 2)), Color.White);
                }

                //if amonguss velocity is not zero,
                //then draw out among us
                if (myEnemy.velocity != new Vector2(0, 0))
                {
                    spriteBatch.Draw(myEnemy.texture, myEnemy.position, Color.White);
                }

                //if fishbone velocity is not zero,
                //then draw out fishbone
                if (myProjectile.velocity != new Vector2(0, 0))
                {
                    spriteBatch.Draw(myProjectile.texture, myProjectile.position, Color.White);
                }

                //draws out the health bar and just changes the health points
                spriteBatch.Draw(myHPBar, new Rectangle(0, 0, myHPBar.Width / 2, 22), new Rectangle(0, 45, myHPBar.Width / 2, 44), Color.Gray);
                // The green fill is scaled by myCurrentHP out of 5, so 3 HP fills 3/5 of half the
                // texture width; the double cast keeps 3/5 from becoming 0 in integer division.
                spriteBatch.Draw(myHPBar, new Rectangle(0, 0, (int)(myHPBar.Width / 2 * (myCurrentHP / (double)5)), 22), new Rectangle(0, 45, myHPBar.Width / 2, 44), Color.Green);
                // The source rows 0 to 44 and 45 to 89 are two stacked parts of the HP bar
                // texture; the frame is drawn last so it lies over the fill.
                spriteBatch.Draw(myHPBar, new Rectangle(0, 0, myHPBar.Width / 2, 22), new Rectangle(0, 0, myHPBar.Width / 2, 44), Color.White);

            }

            // A loss is checked first, and the win test also needs HP above zero, so both messages
            // never show together.
            if (myCurrentHP <= 0)
            {
                //game turns off
                gameState = 0;

                //position of losing screen
                Vector2 screenCenter = new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2);

                //the screen message if losing
                string gameOverString = "YOU LOSE.";

                //characters for losing screen
                Vector2 stringSize = Font1.MeasureString(gameOverString) / 2f;

                //drawing out the losing screen
                spriteBatch.DrawString(Font1, gameOverString, screenCenter, Color.Black, 0, stringSize, 3, SpriteEffects.None, 0);
            }

            if (wavesLeft <= 0 && myCurrentHP > 0)
            {
                //game turns off
                gameState = 0;

                //position of winning screen
                Vector2 screenCenter = new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2);

                //the screen message if winning
                string gameOverString = "YOU WIN.";

                //characters for winning screen
                Vector2 stringSize = Font1.MeasureString(gameOverString) / 2f;

                //drawing out the winning screen
                spriteBatch.DrawString(Font1, gameOverString, screenCenter, Color.Black, 0, stringSize, 3, SpriteEffects.None, 0);
            }

            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
