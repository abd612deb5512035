// Stands in for the UniWebView package: a message a page sends to the game (a "scheme://path?args" link).
public struct UniWebViewMessage
{
	public string path;
}
