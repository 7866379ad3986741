/*
 * Ground piece variant that draws the desert ground model and sets its length to 900 units.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ShipGameData
{
    class DesertGround : GroundPiece
    {
        public override void Initialize()
        {
            base.Initialize();

            this.ModelType = ModelType.MODEL_DesertGround;
            Length = 900f;
        }
    }
}
