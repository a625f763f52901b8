// The tests reach the game's internal classes (the net tasks).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Client.Tests")]
