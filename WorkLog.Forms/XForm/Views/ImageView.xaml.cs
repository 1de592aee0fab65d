/*
 * Lets the user attach, view and delete one photo for a form element. A button tap either deletes
 * the existing picture after the user confirms, or takes a new one with the camera, then updates
 * the bound element's Value and raises its change notification. ImageConverter turns that relative
 * Value into a file path using the static SrcDirectory set by the constructor.
 */
using App.Services;
using System;
using System.Globalization;
using System.IO;
using WorkLog.Core.Form.Settings;
using WorkLog.Core.Form.Tools;
using WorkLog.Forms.Common;
using Xamarin.Forms;


namespace WorkLog.Forms.XForm.Views
{
	/// <summary>
	/// 显示图片
	/// </summary>
	public partial class ImageView : ContentView
	{

		/// 单前FORM目录
		private readonly string _formDirectory;

		/// <summary>
		/// 图片地址
		/// </summary>
		public static string SrcDirectory;

		/// <summary>
		/// 设置当前目录
		/// </summary>
		/// <param name="formDirectory"></param>
		public ImageView(string formDirectory)
		{
			InitializeComponent();
			_formDirectory = formDirectory;
			// SrcDirectory is static, so each new ImageView overwrites it and the converter
			// resolves paths against the latest form directory.
			SrcDirectory = formDirectory;
		}


		private async void ImageButtonClicked(object sender, EventArgs args)
		{
			var questionModel = BindingContext as XElementModel;
			if (questionModel == null) return;
			var idx = (sender as ImageButton).CommandParameter.ToString();
			var elementValue = questionModel.Value;
			// A non-empty Value means a photo is attached, so the tap offers deletion instead of
			// the camera.
			if (!string.IsNullOrEmpty(elementValue))
			{
				var confirm = await Xamarin.Forms.DependencyService.Get<DialogService>().Confirm("Please confirm to delete?");
				if (confirm)
				{
					var srcFile = Path.Combine(_formDirectory, elementValue);
					if (File.Exists(srcFile))
					{
						File.Delete(srcFile);
					}

					questionModel.Value = null;
					RaiseOptionChange(questionModel);
				}

				return;
			}

			var imgName = await CameraTools.TakePictureAsync(FormDir.GetContentDirectory(_formDirectory));
			if (string.IsNullOrEmpty(imgName)) return;
			var fileName = Path.GetFileName(imgName);
			// Stored relative to the form directory, for example photo.jpg becomes
			// content/photo.jpg.
			questionModel.Value = Path.Combine("content", fileName);
			RaiseOptionChange(questionModel);
		}



		private void RaiseOptionChange(XElementModel questionModel)
		{
			questionModel.OnPropertyChanged(nameof(XElementModel.Value));
		}

	}

	/// <summary>
	/// 图片处理
	/// </summary>
	public class ImageConverter : IValueConverter
	{

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var src = value as string;
			if (string.IsNullOrEmpty(src))
			{
				// Shows the placeholder when no photo is set or its file is gone.
				return "safety_camera.jpeg";
			}
			var path = Path.Combine(ImageView.SrcDirectory, src);
			if (!File.Exists(path))
			{
				return "safety_camera.jpeg";
			}

			return path;

		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value.ToString();
		}
	}

}
