using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Pellavan.Resources;
using Pellavan.ResourcesDroid;
using Pellavan.Utils;
using Pellavan.Web;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class TreeTests
    {
        [Fact]
        public void PushPlacesNodesByTheRulesAndGetChildWithPathFindsThem()
        {
            // A name goes under the node named before its last slash, reached through the children
            // whose names begin it.
            Tree<string>.ChildDelegate = (parent, tree) => tree.Value.Substring(0, Math.Max(0, tree.Value.LastIndexOf('/'))) == parent.Value;
            // Gives the child to descend into, or -1: for "b/y/1" it is 1 ("b") at the root, then
            // 1 again ("b/y") under "b".
            Tree<string>.DescendantDelegate = (parent, tree) => parent.Children.FindIndex(c => tree.Value.StartsWith(c.Value + "/"));
            var root = new Tree<string> { Value = "" };
            foreach (var name in new[] { "a", "b", "b/x", "b/y", "b/y/1" })
                root.Push(new Tree<string> { Value = name });

            Assert.Equal(2, root.Children.Count);
            Assert.True(root.Children[0].IsLeaf);
            Assert.Same(root.Children[1], root.Children[1].Children[1].Parent);
            // Each index picks a child one level down: {1, 1} is "b" then "b/y"; {1, 2} is past
            // b's two children and {0, 0} asks below the leaf "a", so both give null.
            Assert.Equal("b/y", root.GetChildWithPath(new List<int> { 1, 1 }).Value);
            Assert.Equal("b/y/1", root.GetChildWithPath(new List<int> { 1, 1, 0 }).Value);
            Assert.Null(root.GetChildWithPath(new List<int> { 1, 2 }));
            Assert.Null(root.GetChildWithPath(new List<int> { 0, 0 }));
        }
    }

    public class WebServiceManagerTests : IDisposable
    {
        readonly TestServer server = new TestServer();

        public void Dispose() => server.Dispose();

        /// <summary>
        /// Turns the request's callback into a task that completes with its result type and
        /// response.
        /// </summary>
        Task<(WebServiceRequest.ResultType, string)> Push(WebServiceRequest request)
        {
            var done = new TaskCompletionSource<(WebServiceRequest.ResultType, string)>();
            request.Callback = (id, type, response) => done.SetResult((type, response));
            WebServiceManager.Shared.PushRequest(request);
            return done.Task;
        }

        static Dictionary<string, string> Variables => new Dictionary<string, string> { { "q", "σχολείο" } };
        static Dictionary<string, string> Headers => new Dictionary<string, string> { { "X-Token", "t1" } };

        [Fact]
        public async Task GetSendsVariablesInTheQueryAndTheHeaders()
        {
            var result = await Push(new WebServiceRequest { Url = server.Url + "get", Variables = Variables, Headers = Headers });

            Assert.Equal((WebServiceRequest.ResultType.Success, "<html>/get</html>"), result);
            // The server records method, path with query, header token and body; the query carries
            // the variable UTF-8 percent-encoded with upper-case hex.
            Assert.Equal("GET /get?q=%CF%83%CF%87%CE%BF%CE%BB%CE%B5%CE%AF%CE%BF t1 ", server.Requests.Take());
        }

        [Fact]
        public async Task PostSendsVariablesInTheBodyAndWithShowPostParamsInTheQuery()
        {
            var result = await Push(new WebServiceRequest { Url = server.Url + "post", IsPost = true, Variables = Variables, Headers = Headers });
            await Push(new WebServiceRequest { Url = server.Url + "shown", IsPost = true, ShowPostParams = true, Variables = Variables });

            Assert.Equal((WebServiceRequest.ResultType.Success, "<html>/post</html>"), result);
            // In a POST the variables go in the body, encoded with lower-case hex, and the query
            // stays empty.
            Assert.Equal("POST /post t1 q=%cf%83%cf%87%ce%bf%ce%bb%ce%b5%ce%af%ce%bf", server.Requests.Take());
            Assert.StartsWith("POST /shown?q=%CF%83", server.Requests.Take());
        }

        [Fact]
        public async Task QueuedRequestsRunInOrderAndATimeoutMovesTheQueueOn()
        {
            // All three are queued before any is awaited; the slow one's short Timeout ends it
            // with a null response, yet the ones behind it still run.
            var slow = Push(new WebServiceRequest { Url = server.Url + "slow", Timeout = 300 });
            var next = Push(new WebServiceRequest { Url = server.Url + "next" });
            var last = Push(new WebServiceRequest { Url = server.Url + "slow/last" });

            Assert.Equal((WebServiceRequest.ResultType.Timeout, (string)null), await slow);
            Assert.Equal((WebServiceRequest.ResultType.Success, "<html>/next</html>"), await next);
            Assert.Equal((WebServiceRequest.ResultType.Success, "<html>/slow/last</html>"), await last);
            Assert.StartsWith("GET /slow ", server.Requests.Take());
            Assert.StartsWith("GET /next ", server.Requests.Take());
        }
    }

    public class ResourcesTests
    {
        public ResourcesTests()
        {
            Forms.Init(null, null);
            PCLResources.Shared.Initialize(typeof(ResourcesTests), "Tests.Data");
            ImageManager.Shared.Resizer = new ImageResizer();
        }

        [Fact]
        public void PCLResourcesReadsTextJsonAndImageData()
        {
            Assert.Equal("Καλημέρα", PCLResources.Shared.GetText("greeting.txt"));
            Assert.Equal(4, PCLResources.Shared.GetObjectFromJson<Dictionary<string, int>>("counts.json")["Tests"]);
            // The first four bytes are the start of the PNG signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, PCLResources.Shared.GetImageData("eight_by_four.png")[..4]);
        }

        static SKCodec Decode(Image image)
        {
            // .Result blocks until the stream is ready; SKCodec then reads the format and size
            // from it.
            var stream = ((StreamImageSource)image.Source).Stream(CancellationToken.None).Result;
            return SKCodec.Create(stream);
        }

        [Theory]
        [InlineData("eight_by_four.png", true, SKEncodedImageFormat.Png)]
        [InlineData("eight_by_four.jpg", false, SKEncodedImageFormat.Jpeg)]
        public void ImageManagerResizesToTheWidthAndKeepsTheAspectAndFormat(string path, bool isPNG, SKEncodedImageFormat format)
        {
            // Height 0 keeps the aspect, so the image's 2:1 ratio turns width 40 into height 20,
            // while 6 by 9 is used as given.
            var keptAspect = Decode(ImageManager.Shared.GetImageWithSize(path, 40, 0, isPNG));
            var both = Decode(ImageManager.Shared.GetImageWithSize(path, 6, 9, isPNG));

            Assert.Equal(format, keptAspect.EncodedFormat);
            Assert.Equal(new SKSizeI(40, 20), keptAspect.Info.Size);
            Assert.Equal(new SKSizeI(6, 9), both.Info.Size);
        }
    }
}
