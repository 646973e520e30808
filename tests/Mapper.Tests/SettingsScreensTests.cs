/*
 * These tests check the Printer and Route Plan settings screens by building each popup and reading
 * its controls. They set controls directly and call private click handlers by reflection. Each
 * test runs in a `TestHome` after `Start()`, seeds `Settings.Default`, and reloads the settings
 * afterwards so that only persisted values are checked.
 */
using System;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;
using Mapper.Properties;
using Xunit;

namespace Mapper.Tests
{
    /// <summary>
    /// The Printer and Route Plan screens. They need no printer: with none installed the printer
    /// list is empty. Page Settings opens a modal dialog, so it is checked by hand only.
    /// </summary>
    public class SettingsScreensTests
    {
        static T Find<T>(Form popup, string name) where T : Control
        {
            // Takes the first control with the name, searching nested controls. No match throws an
            // index error.
            return (T)popup.Controls.Find(name, true)[0];
        }

        static void Click(Form popup, string handler, EventArgs e = null)
        {
            // Invokes a private handler by name, with the popup as sender and `EventArgs.Empty`
            // unless other arguments are given.
            popup.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(popup, new object[] { popup, e ?? EventArgs.Empty });
        }

        [Fact]
        public void PrinterShowsTheSavedSettingsAndSavesTheChosenOnes()
        {
            using (var home = new TestHome())
            {
                home.Start();
                Settings.Default.CurrentPrinterName = "Saved printer";
                Settings.Default.CurrentPaperSize = "A3";
                Settings.Default.CurrentPaperLandscape = true;
                Settings.Default.CurrentPrinterScale = 30000;
                Settings.Default.CurrentPaperType = 16;
                Settings.Default.AllowPrintPreview = true;
                // The constructor alone loads the saved settings into the controls, so the checks
                // run without showing the form.
                using (var popup = new PrinterPopUp())
                {
                    Assert.True(Find<RadioButton>(popup, "a3").Checked);
                    Assert.True(Find<RadioButton>(popup, "landscape").Checked);
                    // A saved scale of 30000 matches no fixed-scale button, so "Other" is checked
                    // and the number goes into the text box.
                    Assert.True(Find<RadioButton>(popup, "scaleOther").Checked);
                    Assert.Equal("30000", Find<TextBox>(popup, "printerScale").Text);
                    // Saved paper type 16 is expected to show as the photographic button.
                    Assert.True(Find<RadioButton>(popup, "photographic").Checked);
                    Assert.True(Find<CheckBox>(popup, "printPreview").Checked);

                    // Each fixed-scale button writes its scale into the text box: 12500 for
                    // `scale12k` and 50000 for `scale50k`.
                    Find<RadioButton>(popup, "scale12k").Checked = true;
                    Assert.Equal("12500", Find<TextBox>(popup, "printerScale").Text);
                    Find<RadioButton>(popup, "scale50k").Checked = true;
                    Assert.Equal("50000", Find<TextBox>(popup, "printerScale").Text);

                    // Another printer resets the size to A4 and keeps the other choices on the screen.
                    ComboBox printers = Find<ComboBox>(popup, "printerComboBox");
                    // `Items.Add` returns the new index, so selecting it switches to a printer
                    // that no installed printer provides.
                    printers.SelectedIndex = printers.Items.Add("Other printer");
                    Assert.True(Find<RadioButton>(popup, "a4").Checked);
                    Assert.True(Find<RadioButton>(popup, "scale50k").Checked);

                    // A scale typed before choosing Other stays; one that is no number is not saved.
                    Find<TextBox>(popup, "printerScale").Text = "x";
                    using (Answers answers = new Answers())
                    {
                        Click(popup, "SaveButton_Click");
                        Assert.Single(answers.Messages);
                    }
                    Find<TextBox>(popup, "printerScale").Text = "40000";
                    // Checking "Other" after typing must keep the typed 40000 instead of replacing
                    // it.
                    Find<RadioButton>(popup, "scaleOther").Checked = true;
                    Click(popup, "SaveButton_Click");
                }
                Settings.Default.Reload();
                // Landscape, paper type and preview were never changed on the screen, so they
                // persist with their loaded values.
                Assert.Equal("Other printer", Settings.Default.CurrentPrinterName);
                Assert.Equal("A4", Settings.Default.CurrentPaperSize);
                Assert.True(Settings.Default.CurrentPaperLandscape);
                Assert.Equal(40000, Settings.Default.CurrentPrinterScale);
                Assert.Equal(16, Settings.Default.CurrentPaperType);
                Assert.True(Settings.Default.AllowPrintPreview);
            }
        }

        /// <summary>
        /// With no printer saved yet the system default is shown and Save stores it (empty when no
        /// printer is installed).
        /// </summary>
        [Fact]
        public void PrinterSavesTheDefaultPrinterWhenNoneWasSaved()
        {
            using (var home = new TestHome())
            {
                home.Start();
                using (var popup = new PrinterPopUp())
                {
                    // Save with no saved printer stores the name of the system default printer.
                    Click(popup, "SaveButton_Click");
                }
                // With no printer installed, the expected name is whatever `PrinterSettings`
                // reports as default.
                Assert.Equal(new PrinterSettings().PrinterName, Settings.Default.CurrentPrinterName);
            }
        }

        [Fact]
        public void RoutePlanSelectsTheSavedChoicesAndOkDoubleClickOrQuitActOnThem()
        {
            using (var home = new TestHome())
            {
                Form1 mapper = home.Start();
                Settings.Default.OrsRouteType = "wheelchair";
                Settings.Default.OrsPreference = "shortest";
                // Both lists select the saved route type and preference when the popup is built.
                using (var popup = new OpenRouteServicePopUp(mapper))
                {
                    Assert.Equal("wheelchair", Find<ListBox>(popup, "routeTypeListBox").SelectedItem);
                    Assert.Equal("shortest", Find<ListBox>(popup, "preferencesListBox").SelectedItem);
                    Find<ListBox>(popup, "routeTypeListBox").SelectedItem = "driving-car";
                    // Quit leaves the saved route type as it was, even though the list selection
                    // changed.
                    Click(popup, "quitButton_Click");
                    Assert.Equal("wheelchair", Settings.Default.OrsRouteType);

                    // OK saves both lists' current selections.
                    Click(popup, "okButton_Click");
                    Assert.Equal("driving-car", Settings.Default.OrsRouteType);
                    Assert.Equal("shortest", Settings.Default.OrsPreference);

                    Find<ListBox>(popup, "preferencesListBox").SelectedItem = "fastest";
                    // A double click on the preference list saves the choice as OK does, so no OK
                    // click is needed.
                    Click(popup, "preferencesListBox_MouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
                    Assert.Equal("fastest", Settings.Default.OrsPreference);
                }
                Settings.Default.Reload();
                Assert.Equal("driving-car", Settings.Default.OrsRouteType);
                Assert.Equal("fastest", Settings.Default.OrsPreference);

                // A saved value that is no item of its list is kept by OK.
                Settings.Default.OrsRouteType = "foot-hiking";
                using (var popup = new OpenRouteServicePopUp(mapper))
                {
                    Click(popup, "okButton_Click");
                }
                Assert.Equal("foot-hiking", Settings.Default.OrsRouteType);
            }
        }
    }
}
