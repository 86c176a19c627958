// Stand-in for the Kongregate API plug-in (namespace Kongregate).
// A small replacement written for this project from how the game's scripts use it; not the vendor's code.
// GameController has `using Kongregate;` but uses nothing from it. A namespace only exists in C#
// if it declares a type, so this empty placeholder keeps that using valid.
namespace Kongregate
{
	internal static class KongregateNamespace
	{
	}
}
