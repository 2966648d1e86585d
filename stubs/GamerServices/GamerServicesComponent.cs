// Stand-in: XNA's GamerServicesComponent (Xbox Live sign-in), which MonoGame does not have.
// Game1 only adds it to its components; this plain component does nothing.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
