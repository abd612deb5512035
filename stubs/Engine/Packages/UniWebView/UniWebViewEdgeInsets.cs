// Stands in for the UniWebView package: the margins of the web view from the screen's edges, in points.
public class UniWebViewEdgeInsets
{
	public int top, left, bottom, right;

	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
	{
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}
}
