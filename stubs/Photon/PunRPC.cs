// Stand-in for Photon PUN classic's PunRPC attribute (not the real library).
using System;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}
