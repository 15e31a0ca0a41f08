using System;
using Framework.Common;
using Framework.GameCore.Data;

namespace Framework.GameCore
{
    /// <summary>
    /// A battle as the client sees it: commands go in, events come out of eventMessenger.
    /// </summary>
    public interface IGameSimulation : IDisposable
    {
        string battleId { get; }
        EventMessenger eventMessenger { get; }

        void Start();
        void Update();
        void AddGameCommand(GameCommandBase command, Action<bool> onCompleteCallback);
    }
}
