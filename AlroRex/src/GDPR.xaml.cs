/*
 * A consent page shows a brand image loaded from an embedded resource. It ends the whole process
 * when its close handler fires, and pushes a KEIMain page when acceptance is clicked.
 */
using System;

using Xamarin.Forms;

namespace AlroRex
{
  public partial class GDPR : ContentPage
  {
    /*********************************************************************************************************/
    public GDPR()
    {
      InitializeComponent();
      // The resource is looked up in the assembly holding this type, so the image must be embedded
      // there under exactly that name.
      System.Reflection.Assembly assembly = typeof(GalrolixBrowserPerformanceMonitor).Assembly;
      String MyImagePath = "AlroRex.Resources.Images.brand.png";
      BrandImage.Source = ImageSource.FromResource(MyImagePath, assembly);
    }
    /*********************************************************************************************************/
    void CloseApp(object sender, EventArgs e)
    {
      Environment.Exit(0);
    }
    /*********************************************************************************************************/
    async void AcceptButton_Clicked(object sender, EventArgs e)
    {
    	// Passing false pushes the page without animation.
    	await Navigation.PushAsync(new KEIMain(), false);
    }
  }
}
