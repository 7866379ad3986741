// Stand-in for Xbox gamer services (Microsoft.Xna.Framework.GamerServices), a sign-in service that
// no registry serves. It holds only the members the game calls: one local gamer, named after the
// computer's user, is signed in on PlayerIndex.One; there is no guide overlay; the storage device
// selector completes at once with the local storage device.
using System;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The component the game adds to its collection; the stand-in services need no updating.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public static class Guide
    {
        /// <summary>
        /// No guide overlay exists here.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            Task<StorageDevice> Result = Task.FromResult(new StorageDevice());
            if (callback != null)
            {
                callback(Result);
            }
            return Result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }
    }

    public class Gamer
    {
        public string Gamertag;

        public static SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();
    }

    public class SignedInGamer : Gamer
    {
    }

    public class SignedInGamerCollection
    {
        private readonly SignedInGamer LocalGamer = new SignedInGamer { Gamertag = Environment.UserName };

        /// <summary>
        /// Only the local gamer on PlayerIndex.One is signed in; the other indices have nobody.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return index == PlayerIndex.One ? LocalGamer : null; }
        }
    }
}
