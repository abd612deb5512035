// Stands in for the UniWebView package: the edge a web view slides in from when shown.
public enum UniWebViewTransitionEdge
{
	None = 0,
	Top,
	Left,
	Bottom,
	Right,
}
