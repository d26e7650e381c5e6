namespace Pellavan.Sylemex.Web
{
	/// <summary>
	/// A web page of the school's menus; Parent is the index of the root's child it goes under,
	/// -1 for a child of the root.
	/// </summary>
	public class WebPageObject
	{
		public string MenuText { get; set; }

		public string Url { get; set; }

		public int Parent { get; set; } = -1;
	}
}
