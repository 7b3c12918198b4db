using System;
using UnityEngine;

//For MonoBehaviour's Property (Inject On Game)
[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
public class Inject : System.Attribute
{
    public Inject() { }
    /// <summary>
    /// The optional name is stored as given; how it is used is up to the injector.
    /// </summary>
    public Inject(System.Object n) { name = n; }
    public System.Object name { get; set; }
}
