/*
 * Spins, rotates and flips an element through its render transform. Every method gets its
 * transform from GetTransform, which installs the group on first use. A spin animates the same
 * rotation angle that SetRotation sets, so while it runs it overrides the fixed rotation until
 * StopSpin removes the animation.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Fennetix.Common.Controls.WPF {
	/// <summary>
	/// Spin, rotation and flip of the icon elements. All three act on one transform group of the
	/// element (a scale for the flip, then a rotation about the element's centre).
	/// </summary>
	public static class ControlExtensions {
		public static void BeginSpin<T>(this T control) where T : FrameworkElement, ISpinable {
			var rotate = GetTransform<RotateTransform>(control);
			// One full turn from 0 to 360 degrees lasting SpinDuration seconds, repeated until
			// stopped; for example, 0.5 gives two turns a second.
			var turn = new DoubleAnimation(0, 360, new Duration(TimeSpan.FromSeconds(control.SpinDuration))) {
				RepeatBehavior = RepeatBehavior.Forever
			};
			rotate.BeginAnimation(RotateTransform.AngleProperty, turn);
		}

		public static void StopSpin<T>(this T control) where T : FrameworkElement, ISpinable {
			// Passing null removes the animation, so the angle goes back to the value last set by
			// SetRotation.
			GetTransform<RotateTransform>(control).BeginAnimation(RotateTransform.AngleProperty, null);
		}

		public static void SetRotation<T>(this T control) where T : FrameworkElement, IRotatable {
			GetTransform<RotateTransform>(control).Angle = control.Rotation;
		}

		public static void SetFlipOrientation<T>(this T control) where T : FrameworkElement, IFlippable {
			var scale = GetTransform<ScaleTransform>(control);
			// Only one axis is mirrored at a time; any other orientation value leaves both scales
			// at 1.
			scale.ScaleX = control.FlipOrientation == FlipOrientation.Horizontal ? -1 : 1;
			scale.ScaleY = control.FlipOrientation == FlipOrientation.Vertical ? -1 : 1;
		}

		private static TTransform GetTransform<TTransform>(FrameworkElement control) where TTransform : Transform {
			var group = control.RenderTransform as TransformGroup;
			// A frozen group cannot be changed, and any transform that is not a group is replaced,
			// so a fresh group is installed with its origin at the element's centre.
			if (group == null || group.IsFrozen) {
				group = new TransformGroup();
				group.Children.Add(new ScaleTransform());
				group.Children.Add(new RotateTransform());
				control.RenderTransformOrigin = new Point(0.5, 0.5);
				control.RenderTransform = group;
			}
			return group.Children.OfType<TTransform>().First();
		}
	}
}
