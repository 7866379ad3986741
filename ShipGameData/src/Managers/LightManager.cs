/*
 * Holds the scene's lighting: a gray ambient color, one gray light pointing straight down, a list
 * of point lights and a separate light for normal mapping. Initialize must run before Update,
 * because Update writes PointLights[0], which only Initialize adds. Update then moves the lights
 * with the player ship each frame.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ShipGameData.Managers
{
    public class LightManager
    {
        public DirectionalLight WorldLight = new DirectionalLight();
        public List<PointLight> PointLights = new List<PointLight>();
        public Vector3 AmbientLightColor = new Vector3();

        public PointLight NormalMappingLight = new PointLight();


        public void Initialize()
        {
            AmbientLightColor = new Vector3(0.5f, 0.5f, 0.5f);

            WorldLight.Direction = new Vector3(0.0f, -1.0f, 0.0f);
            WorldLight.Color = new Vector3(0.5f, 0.5f, 0.5f);

            PointLights.Add(new PointLight());
            PointLights[0].Color = new Vector3(1f, 0f, 0f); //red
            // The red light starts disabled, yet Update still keeps its position on the ship.
            PointLights[0].bEnabled = false;
        }

        public void Update(GameTime gameTime)
        {
            PlayerShip pShip = GlobalManagers.GameManager.PlayerShip; //need null check, called during init before instantiated
            if (pShip == null)
                return;

            NormalMappingLight.Position = pShip.Position;
            NormalMappingLight.Position.Y += 700.0f;

            PointLights[0].Position = pShip.Position;
        }
    }
}
