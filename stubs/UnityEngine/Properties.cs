// Stand-in for the Unity engine (UnityEngine): lets the NGUI stand-in see the placeholder flags.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("NGUI")]
