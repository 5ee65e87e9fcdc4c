/*
 * Lists prerequisite items in a three-column grid: each item's name, its threshold text and its
 * current value, with the value shown in red when IsRespected returns false. The constructor
 * stores the list and loads the brand image from an embedded resource. Rows are built in
 * OnAppearing, after layout is set up. The handlers either pop back without animation or end the
 * process.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using AlroRex.Code.GalrolixRequisite;
using Xamarin.Forms;

namespace AlroRex
{
    public partial class Prerequisites : ContentPage
    {
        readonly List<GalrolixRequisiteBase> galrolixPrerequisites;
        private readonly Assembly assembly = typeof(Prerequisites).Assembly;

        public Prerequisites(List<GalrolixRequisiteBase> prerequisisteItems)
        {
            InitializeComponent();

            NavigationPage.SetHasBackButton(this, false);

            string resourcePath = "AlroRex.Resources.Images.brand.png";
            // FromResource looks the image up by its embedded manifest name, the project's
            // namespace plus folder path, in this assembly.
            BrandImage.Source = ImageSource.FromResource(resourcePath, assembly);

            // The list is kept by reference, and its items are read only when the page first
            // appears.
            galrolixPrerequisites = prerequisisteItems;

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The rows are added once; a page that appears again keeps them.
            if (MainGrid.RowDefinitions.Count > 1)
            {
                return;
            }

            int r = 0;
            foreach (GalrolixRequisiteBase galrolixRequisite in galrolixPrerequisites)
            {
                RowDefinition rd = new RowDefinition();
                MainGrid.RowDefinitions.Add(rd);

                Label t1, t2, t3;
                t1 = new Label { Text = galrolixRequisite.Name, TextColor = Color.Black, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), VerticalTextAlignment = TextAlignment.Center };
                t2 = new Label { Text = galrolixRequisite.InformationThresholdToDisplay, TextColor = Color.Black, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center };
                t3 = new Label { Text = galrolixRequisite.ValueToDisplay, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center, TextColor = galrolixRequisite.IsRespected() ? Color.Black : Color.Red };

                // Rows are offset by one so row 0 stays for the markup; the third item (r = 2)
                // goes into grid row 3.
                MainGrid.Children.Add(t1, 0, r + 1);
                MainGrid.Children.Add(t2, 1, r + 1);
                MainGrid.Children.Add(t3, 2, r + 1);

                r++;
            }
        }

        async void BackButton_Clicked(object sender, EventArgs e)
        {
            // Passing false pops the page without an animation.
            await Navigation.PopAsync(false);
        }

        void CloseApp(object sender, EventArgs e)
        {
            // Ends the whole process with exit code 0 rather than navigating away.
            System.Environment.Exit(0);
        }
    }
}
