// Stand-in for MonoGame.Extended (not served here): touch event data (the game only keeps a property of this type).
using System;

namespace MonoGame.Extended.InputListeners;

public class TouchEventArgs : EventArgs
{
}
