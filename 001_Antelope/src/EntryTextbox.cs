using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Antelope
{
	/// <summary>
	/// A Derived TextBox that forces selection of the entire text
	/// when it receives focus.
	/// </summary>
	class EntryTextBox : TextBox
	{
		protected override void OnGotFocus(System.Windows.RoutedEventArgs e)
		{
			base.OnGotFocus(e);
			SelectAll();
		}

		/// <summary>
		/// We need to track if the focus was gained on a mouse-down
		/// because the mouse-down after a TAB-based focus is gained would
		/// cancel the selection.
		/// </summary>
		private bool _isMouseFocusing = false;

		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			// This is true only when the click lands on an unfocused box. A click on a box that is
			// already focused just places the caret as usual.
			_isMouseFocusing = !IsFocused;
			base.OnMouseDown(e);
			if (_isMouseFocusing)
			{
				// Selecting again on mouse down and mouse up keeps the click from replacing the
				// select-all with a caret.
				SelectAll();
			}
		}

		protected override void OnMouseUp(MouseButtonEventArgs e)
		{
			base.OnMouseUp(e);
			if (_isMouseFocusing)
			{
				SelectAll();
				_isMouseFocusing = false;
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (!IsReadOnly)
			{
				//The user typed ENTER key, so commit source
				if (e.Key == Key.Return)
				{
					// Enter pushes the text to the bound source right away and keeps it selected.
					// Escape reloads the text from the source. Both are skipped when read-only.
					var expression = GetBindingExpression(TextBox.TextProperty);
					if (null != expression)
					{
						expression.UpdateSource();
					}

					SelectAll();
					e.Handled = true;
					return;
				}

				//The user pressed the ESC key, so update target
				if (e.Key == Key.Escape)
				{
					var expression = GetBindingExpression(TextBox.TextProperty);
					if (null != expression)
					{
						expression.UpdateTarget();
					}

					SelectAll();
					e.Handled = true;
					return;
				}
			}

			base.OnKeyDown(e);
		}
	}
}
