using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

using PathAnimation;
using Petzold.Shapes;

namespace PathAnimationTestApp
{
    public partial class Page : UserControl
    {
        private DoubleAnimationUsingPath animX;
        private DoubleAnimationUsingPath animY;

        private System.Windows.Media.Geometry selectedGeo = null;

        public Page()
        {
            InitializeComponent();

            // Insert code required on object creation below this point.
            this.Loaded += new RoutedEventHandler(Page_Loaded);
            
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting the value raises ValueChanged, which applies the tolerance and updates the
            // label.
            this.ToleranceSlider.Value = 10;

            List<string> myList = new List<string>();
            myList.Add("Path Geometry");
            myList.Add("Ellipse");
            myList.Add("Rectangle");
            myList.Add("Bezier Segments");

            // Subscribing before setting ItemsSource and SelectedIndex lets the handler see the
            // initial selection of index 0.
            this.ComboBoxSelectedGeo.SelectionChanged += new SelectionChangedEventHandler(OnSelectionChanged);

            this.ComboBoxSelectedGeo.ItemsSource = myList;
            this.ComboBoxSelectedGeo.SelectedIndex = 0;

        }

        private void Play_Button_Click(object sender, RoutedEventArgs e)
        {
            // X and Y run as two separate animations, so every control here acts on both to keep
            // the shape's coordinates in step.
            animX.Begin();
            animY.Begin();
        }

        private void Pause_Button_Click(object sender, RoutedEventArgs e)
        {
            animX.Pause();
            animY.Pause();
        }

        private void Resume_Button_Click(object sender, RoutedEventArgs e)
        {
            animX.Resume();
            animY.Resume();
        }

        private void Stop_Button_Click(object sender, RoutedEventArgs e)
        {
            animX.Stop();
            animY.Stop();
        }          

        private void DrawGeometryCheckBox_Checked(object sender, RoutedEventArgs e) 
        {
            this.DrawGeometry();
        }

        private void DrawGeometry()
        {
            if (selectedGeo == null) return;

            // IsChecked is a nullable bool, so only an explicit false stops drawing; an
            // indeterminate state still draws.
            if (this.DrawGeometryCheckBox.IsChecked == false) return;
                                
            PathGeometryHelper pgh = new PathGeometryHelper();

            // Flattening is recomputed on each call, so every tolerance change redraws the outline
            // at the new resolution while the box is checked.
            this.GeometryDrawing.Data = pgh.FlattenGeometry(selectedGeo, this.ToleranceSlider.Value);
        }

        private void DrawGeometryCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            this.GeometryDrawing.Data = null;
        }

        private void AutoReverseCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            this.animX.AutoReverse = true;
            this.animY.AutoReverse = true;
        }

        private void AutoReverseCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            this.animX.AutoReverse = false;
            this.animY.AutoReverse = false;
        }

        private void RepeatForeverCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            this.animX.RepeatBehavior = RepeatBehavior.Forever;
            this.animY.RepeatBehavior = RepeatBehavior.Forever;
        }

        private void RepeatForeverCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // An iteration count of 1.0 restores play-once behaviour after Forever.
            this.animX.RepeatBehavior = new RepeatBehavior(1.0);
            this.animY.RepeatBehavior = new RepeatBehavior(1.0);
        }

        private void ToleranceSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // ValueChanged can fire while the named elements are still unassigned, so the handler
            // bails out until both exist.
            if (this.ToleranceSlider == null || this.ToleranceValue == null) return;

            // Values at or below 1 are forced to 1, and nothing else is updated in this pass;
            // tolerance and label keep their previous values.
            if (this.ToleranceSlider.Value <= 1)
            {
                this.ToleranceSlider.Value = 1;
            }
            else
            {
                this.ToleranceValue.Text = Convert.ToString(this.ToleranceSlider.Value);
                if (animX != null) animX.Tolerance = this.ToleranceSlider.Value;
                if (animY != null) animY.Tolerance = this.ToleranceSlider.Value;
                this.DrawGeometry();
            }
        }
    }
}
