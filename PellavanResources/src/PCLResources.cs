/*
 * Reads embedded resources from one assembly as text, JSON-built objects, images or raw bytes
 * through a single shared instance. Initialize must run first: it records the assembly and the
 * dotted prefix that every lookup puts before the given path.
 */
using System;
using System.Reflection;
using System.IO;
using Xamarin.Forms;
using Newtonsoft.Json;

//资源加载部分封装到一起？
//包括图片和文字的。
namespace Pellavan.Resources
{
	public class PCLResources
	{
		//程序集
		private Assembly assembly;
		//资源根目录
		private String root;
		private static PCLResources instance= new PCLResources();

		private PCLResources()
		{
		}

		//初始化
		//rootType: 工程根目录中的类
		//rootPath: 工程根目录
		public void Initialize(Type rootType, string rootPath)
		{
			assembly = rootType.GetTypeInfo().Assembly;
			// Manifest resource names are dot-separated, so rootPath "App" and path "a.png" look
			// up "App.a.png".
			root = rootPath + ".";
		}

		//加载文本文件
		//path 文本文件路径
		public String GetText(String path)
		{
			// GetManifestResourceStream returns null when no resource has that name.
			Stream stream = assembly.GetManifestResourceStream(root + path);

			using (var reader = new System.IO.StreamReader(stream))
			{
				return reader.ReadToEnd();
			}
		}

		//从json文件中加载对象
		public T GetObjectFromJson<T>(String path)
		{
			return JsonConvert.DeserializeObject<T> (GetText(path));
		}

		//加载图片
		public Image GetImage(String path)
		{

			Image image = new Image();

			image.Source = ImageSource.FromResource(root + path, assembly);
			return image;
		}

		public ImageSource GetImageSource(String path)
		{
			return ImageSource.FromResource(root + path, assembly);
		}
			
		//获取图片数据
		public byte[] GetImageData(string path)
		{
			// The caller owns the returned bytes.
			using (Stream st = assembly.GetManifestResourceStream(root + path))
			using (MemoryStream ms = new MemoryStream())
			{
				// Copying the whole resource into the MemoryStream gives an array that stays
				// usable after both streams are disposed.
				st.CopyTo(ms);
				return ms.ToArray();
			}
		}

		static public PCLResources Shared {
			get {
				return instance;
			}
		}
	}

}
