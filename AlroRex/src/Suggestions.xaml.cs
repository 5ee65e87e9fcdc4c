/*
 * Lists, as numbered labels in a grid, the suggestion items whose IsRespected check returns false.
 * The constructor hides the back arrow, loads the brand image and fills the grid once; one handler
 * pops the page without animation and another ends the process.
 */
using AlroRex.Code.GalrolixRequisite;
using AlroRex.Resources.Localizations;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlroRex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Suggestions : ContentPage
    {
        public Suggestions(List<GalrolixRequisiteBase> suggestItems)
        {
            InitializeComponent();

            NavigationPage.SetHasBackButton(this, false);

            // The image is read from the assembly holding Prerequisites, so the resource ID must
            // name a resource embedded there.
            var assembly = typeof(Prerequisites).Assembly;
            var resourceId = "AlroRex.Resources.Images.brand.png";
            BrandImage.Source = ImageSource.FromResource(resourceId, assembly);
            ShowSuggestions(suggestItems);
        }

        private void ShowSuggestions(List<GalrolixRequisiteBase> suggestItems)
        {
            // Counts only shown items, so it sets both the label number and the grid row.
            int i = 0;
            foreach (var item in suggestItems)
            {
                if (item.IsRespected())
                    continue;

                RowDefinition row = new RowDefinition();
                MainGrid.RowDefinitions.Add(row);
                Label li = new Label()
                {
                    Text = string.Format("{0} - {1}", i + 1, item.ValueToDisplay),
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Start
                };

                // Labels start at row 1; if the first item is respected and the second is not, the
                // second shows as "1 - ..." in row 1.
                MainGrid.Children.Add(li, 0, i + 1);
                i++;
            }
        }

        async void BackButton_Clicked(object sender, EventArgs e)
        {
            // Pops without animation; the back arrow is hidden in the constructor, so this is the
            // page's only way back.
            await Navigation.PopAsync(false);
        }

        /// <summary>
        /// Ends the whole process with exit code 0, not just this page.
        /// </summary>
        private void CloseApp(object sender, EventArgs e)
        {
            System.Environment.Exit(0); // To be sure that all code close.
        }

    }
}
