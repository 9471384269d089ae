/*
 * Animates a GridLength between the From and To dependency properties with linear interpolation
 * over the animation clock's progress. Only the numeric Value of each endpoint is read, and the
 * result is always in Pixel units. The default origin and destination values passed by WPF are not
 * used, so both From and To must be set.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Animation;

namespace GridLengthAnimationNS
{
	class GridLengthAnimation : AnimationTimeline
	{
		#region Public Static Fields
		public static readonly DependencyProperty FromProperty =
				DependencyProperty.Register("From",
				typeof(GridLength),
				typeof(GridLengthAnimation));

		public static readonly DependencyProperty ToProperty =
				DependencyProperty.Register("To",
				typeof(GridLength),
				typeof(GridLengthAnimation));

		#endregion

		#region Public Properties

		public override Type TargetPropertyType
		{
			get
			{
				return typeof(GridLength);
			}
		}

		/// <summary>
		/// Animates from a GridLength value.
		/// </summary>
		public GridLength From
		{
			get
			{
				return (GridLength)GetValue(FromProperty);
			}
			set
			{
				SetValue(FromProperty, value);
			}
		}

		/// <summary>
		/// Animates to a GridLength value
		/// </summary>
		public GridLength To
		{
			get
			{
				return (GridLength)GetValue(ToProperty);
			}
			set
			{
				SetValue(ToProperty, value);
			}
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Freezable cloning and freezing need a fresh instance of this concrete type to copy
		/// property values into.
		/// </summary>
		protected override Freezable CreateInstanceCore()
		{
			return new GridLengthAnimation();
		}

		public override object GetCurrentValue(object defaultOriginValue, object defaultDestinationValue, AnimationClock animationClock)
		{
			double fromValue = ((GridLength)GetValue(FromProperty)).Value;
			double toValue = ((GridLength)GetValue(ToProperty)).Value;

			if (fromValue > toValue)
			{
				// Shrinking case: the value starts at From and falls to To. For example, From 200,
				// To 100 and progress 0.25 give 0.75*100+100 = 175.
				return new GridLength((1 - animationClock.CurrentProgress.Value) * (fromValue - toValue) + toValue, GridUnitType.Pixel);
			}
			else
			{
				// Growing or equal case. For example, From 100, To 300 and progress 0.5 give
				// 0.5*200+100 = 200. When both ends are equal, the value stays constant.
				return new GridLength((animationClock.CurrentProgress.Value) * (toValue - fromValue) + fromValue, GridUnitType.Pixel);
			}
		}

		#endregion
	}
}
