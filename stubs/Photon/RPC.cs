// Stands in for Photon PUN's RPC attribute. The room is in-process: this machine is the only client
// and the master client.
using System;

/// Marks a method that PhotonView.RPC may call by name.
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
public class RPC : Attribute
{
}
