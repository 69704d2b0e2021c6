/*
 * Extends TextBox with a template button that can run a command and raise ButtonClick, a symbol
 * icon driven by the Symbol property, and watermark settings. The template parts only exist after
 * OnApplyTemplate, so property change callbacks ignore changes made before then. OnApplyTemplate
 * then copies the current Command, CommandParameter and Symbol onto the parts, so values set
 * earlier still take effect.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Fennetix.Common.Controls.WPF {
	public class TextBox2 : TextBox {
		private Button btn;
		private SymbolIcon icon;

		public TextBox2() {
			this.DefaultStyleKey = typeof(TextBox2);
		}

		/// <summary>
		/// Overriding the default style key makes WPF look for a theme style keyed by TextBox2
		/// instead of reusing the TextBox style, which is where the PART_Button and PART_Icon parts
		/// come from.
		/// </summary>
		static TextBox2() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBox2), new FrameworkPropertyMetadata(typeof(TextBox2)));
		}

		#region Dependecy properties
		/// <summary>
		/// Symbol.None is the default and means "no icon": SetSymbol collapses the icon part for
		/// it.
		/// </summary>
		public static readonly DependencyProperty SymbolProperty = DependencyProperty.Register("Symbol", typeof(Symbol), typeof(TextBox2), new PropertyMetadata(Symbol.None, new PropertyChangedCallback(OnSymbolChanged)));

		public Symbol Symbol {
			get { return (Symbol)GetValue(SymbolProperty); }
			set { SetValue(SymbolProperty, value); }
		}

		private static void OnSymbolChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			TextBox2 txt = d as TextBox2;
			if (txt == null) {
				return;
			}
			if (txt.icon == null) {
				return;
			}
			SetSymbol(txt);
		}

		/// <summary>
		/// Requires txt.icon to be set; both callers check that first. Any Symbol other than None
		/// makes a collapsed icon visible again before the glyph is assigned.
		/// </summary>
		private static void SetSymbol(TextBox2 txt) {
			Symbol icon = txt.Symbol;
			if (icon == Symbol.None) {
				txt.icon.Visibility = Visibility.Collapsed;
			}
			else {
				if (txt.icon.Visibility == Visibility.Collapsed) {
					txt.icon.Visibility = Visibility.Visible;
				}
			}

			txt.icon.Symbol = icon;
		}

		public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(TextBox2), new PropertyMetadata(null, new PropertyChangedCallback(CommandChanged)));

		public ICommand Command {
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		private static void CommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			TextBox2 txt = (TextBox2)d;
			// Before the template is applied there is no button to update. OnApplyTemplate copies
			// Command onto the button, so a value set before that still reaches it.
			if (txt.btn == null) {
				return;
			}
			txt.btn.Command = txt.Command;
		}

		public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(TextBox2), new PropertyMetadata(null, new PropertyChangedCallback(CommandParameterChanged)));

		public object CommandParameter {
			get { return GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty, value); }
		}

		/// <summary>
		/// Same deferral as CommandChanged: a parameter set before the template exists is copied in
		/// OnApplyTemplate.
		/// </summary>
		private static void CommandParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			TextBox2 txt = (TextBox2)d;
			if (txt.btn == null) {
				return;
			}
			txt.btn.CommandParameter = txt.CommandParameter;
		}
		
		public static readonly DependencyProperty KeepWatermarkOnGotFocusProperty = DependencyProperty.Register("KeepWatermarkOnGotFocus", typeof(bool), typeof(TextBox2), new UIPropertyMetadata(false));

		public bool KeepWatermarkOnGotFocus {
			get { return Convert.ToBoolean(GetValue(KeepWatermarkOnGotFocusProperty)); }
			set { SetValue(KeepWatermarkOnGotFocusProperty, value); }
		}

		public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark", typeof(object), typeof(TextBox2), new UIPropertyMetadata(default(PropertyChangedCallback)));

		public object Watermark {
			get { return GetValue(WatermarkProperty); }
			set { SetValue(WatermarkProperty, value); }
		}

		public static readonly DependencyProperty WatermarkTemplateProperty = DependencyProperty.Register("WatermarkTemplate", typeof(DataTemplate), typeof(TextBox2), new UIPropertyMetadata(default(PropertyChangedCallback)));

		public DataTemplate WatermarkTemplate {
			get { return (DataTemplate)GetValue(WatermarkTemplateProperty); }
			set { SetValue(WatermarkTemplateProperty, value); }
		}

		#endregion
		/// <summary>
		/// If PART_Button is missing the method returns before looking for PART_Icon, so in that
		/// case Symbol changes have no visible effect. Each call subscribes btn_Click on the button
		/// found in the newly applied template.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			this.btn = this.GetTemplateChild("PART_Button") as Button;
			if (this.btn == null) {
				return;
			}
			this.btn.Click += new RoutedEventHandler(this.btn_Click);
			this.btn.Command = this.Command;
			this.btn.CommandParameter = this.CommandParameter;

			this.icon = this.GetTemplateChild("PART_Icon") as SymbolIcon;
			if (this.icon == null) {
				return;
			}
			TextBox2.SetSymbol(this);
		}

		private void btn_Click(object sender, RoutedEventArgs e) {
			this.OnButtonClick();
		}

		#region Events
		public event EventHandler ButtonClick;

		/// <summary>
		/// Raised after the button's Click, in addition to any Command the button runs itself.
		/// </summary>
		protected virtual void OnButtonClick() {
			if (ButtonClick != null) {
				ButtonClick(this, EventArgs.Empty);
			}
		}
		#endregion
	}
}
