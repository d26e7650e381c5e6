using System.Collections.Generic;
using Pellavan.Resources;
using Pellavan.Utils;

namespace Pellavan.Sylemex.Web
{
	/// <summary>
	/// The school, tests and contact page trees, read from pages.json among the app's resources,
	/// and the node the user is on.
	/// </summary>
	public class WebManager
	{
		public static WebManager Shared = new WebManager();

		Tree<WebPageObject> currentTree;

		private WebManager()
		{
			Tree<WebPageObject>.ChildDelegate = (parent, tree) => tree.Value.Parent < 0 || !parent.IsRoot;
			Tree<WebPageObject>.DescendantDelegate = (parent, tree) => tree.Value.Parent;

			// Each list starts with its root, followed by the pages pushed under it.
			var pages = PCLResources.Shared.GetObjectFromJson<Dictionary<string, List<WebPageObject>>>("pages.json");
			SchoolPages = BuildTree(pages["School"]);
			TestsPages = BuildTree(pages["Tests"]);
			ContactPages = BuildTree(pages["Contact"]);
		}

		static Tree<WebPageObject> BuildTree(List<WebPageObject> pages)
		{
			var root = new Tree<WebPageObject> { Value = pages[0] };
			for (int i = 1; i < pages.Count; i++)
			{
				root.Push(new Tree<WebPageObject> { Value = pages[i] });
			}
			return root;
		}

		public Tree<WebPageObject> SchoolPages { get; }

		public Tree<WebPageObject> TestsPages { get; }

		public Tree<WebPageObject> ContactPages { get; }

		public bool HasSylemexCloud
		{
			get { return !string.IsNullOrEmpty(AppManager.Shared.Config.BaseSylemexURL); }
		}

		public void SetCurrentPages(Tree<WebPageObject> pages)
		{
			currentTree = pages;
		}

		public void SetCurrentByChildIndex(int index)
		{
			currentTree = currentTree.Children[index];
		}

		public void SetCurrentToParent()
		{
			currentTree = currentTree.Parent;
		}

		public Tree<WebPageObject> GetCurrentTree()
		{
			return currentTree;
		}

		public WebPageObject GetCurrentObject()
		{
			return currentTree.Value;
		}
	}
}
