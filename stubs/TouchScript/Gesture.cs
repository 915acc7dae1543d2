// Stands in for TouchScript's Gesture: what a recognised touch gesture sends with its message
// (the host's tap sends OnTap with one to the tapped object). The game reads nothing from it.
namespace TouchScript.Gestures
{
    public class Gesture
    {
    }
}
