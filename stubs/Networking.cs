// Stand-in for Unity's networking (NetworkBehaviour, Command, ClientRpc): not Unity, and no
// game server. One process is the server and every client, so a Cmd or Rpc method called by a
// script runs in place; the host says which player objects are local.
using System;

namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isLocalPlayer { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ClientRpcAttribute : Attribute
    {
    }
}
