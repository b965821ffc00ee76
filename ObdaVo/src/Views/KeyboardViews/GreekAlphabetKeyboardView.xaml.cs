/*
 * Routes key presses on this on-screen keyboard to the hosting SoftwareKeyboardMainWindow's
 * KeyboardViewModel, which inserts text, deletes, clears, switches layout or finishes. Each key
 * has two handlers: a PreviewTouchUp handler that acts at once and sets _hasTouched, and a Click
 * handler that acts only while that flag is clear and then clears it. A touch followed by the
 * Click raised for that same touch therefore acts once, while a plain mouse click acts through
 * Click alone. The Done key also reports its touch-up and left mouse-up to the DataContext when it
 * implements IKeyboardViewModel.
 */
using ObdaVo.Core.Interfaces;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ObdaVo.Views.KeyboardViews
{
  /// <summary>
  /// Interaction logic for GreekAlphabetKeyboardView.xaml
  /// </summary>
  public partial class GreekAlphabetKeyboardView : UserControl
  {
    /// <summary>
    /// Set by every PreviewTouchUp handler after it has acted, and cleared by every Click handler
    /// and by any non-touch mouse press; while set, the next Click is taken as coming from that
    /// touch and is skipped.
    /// </summary>
    private bool _hasTouched;
    /// <summary>
    /// GreekAlphabetKeyboardView Constructor
    /// </summary>
    public GreekAlphabetKeyboardView()
    {
      InitializeComponent();
      // A press of the mouse itself (not one promoted from a touch) clears a flag that no
      // promoted Click took, e.g. after a finger slid off the key.
      PreviewMouseDown += (s, e) => { if (e.StylusDevice == null) _hasTouched = false; };
    }

    private void InputButton_Click(object sender, RoutedEventArgs e)
    {
      // Skipped when a touch-up already did this key's work; e.g. a tap runs
      // InputButton_PreviewTouchUp, which inputs the text and sets the flag, then the Click for
      // that tap lands here, inputs nothing and resets the flag.
      if (!_hasTouched)
      {
        var btn = sender as Button;
        if (btn == null)
        {
          return;
        }

        // Acts only when this view sits inside a SoftwareKeyboardMainWindow; in any other window
        // the key does nothing, though the flag is still reset below.
        if (Window.GetWindow(btn) is SoftwareKeyboardMainWindow mainWindow)
        {
          // The text sent is the string form of the key's CommandParameter, so each input key
          // needs one set in the markup.
          string buttonText = btn.CommandParameter.ToString();
          mainWindow.KeyboardViewModel.InputText(buttonText);
        }
      }
      // Reset outside the check so that one skipped Click uses up exactly one touch-up; a later
      // mouse click then acts normally.
      _hasTouched = false;
    }

    private void BackSpaceButton_Click(object sender, RoutedEventArgs e)
    {
      if (!_hasTouched)
      {
        var btn = sender as Button;
        if (btn == null)
        {
          return;
        }

        if (Window.GetWindow(btn) is SoftwareKeyboardMainWindow mainWindow)
        {
          mainWindow.KeyboardViewModel.BackSpaceText();
        }
      }
      _hasTouched = false;
    }

    private void DeleteButton_Click(object sender, RoutedEventArgs e)
    {
      if (!_hasTouched)
      {
        var btn = sender as Button;
        if (btn == null)
        {
          return;
        }

        if (Window.GetWindow(btn) is SoftwareKeyboardMainWindow mainWindow)
        {
          mainWindow.KeyboardViewModel.DeleteText();
        }
      }
      _hasTouched = false;
    }

    private void ClearButton_Click(object sender, RoutedEventArgs e)
    {
      if (!_hasTouched)
      {
        var btn = sender as Button;
        if (btn == null)
        {
          return;
        }

        if (Window.GetWindow(btn) is SoftwareKeyboardMainWindow mainWindow)
        {
          mainWindow.KeyboardViewModel.ClearText();
        }
      }
      _hasTouched = false;
    }

    private void ChangeKeyboardToLowerCaseButton_Click(object sender, RoutedEventArgs e)
    {
      if (!_hasTouched)
      {
        var btn = sender as Button;
        if (btn == null)
        {
          return;
        }

        if (Window.GetWindow(btn) is SoftwareKeyboardMainWindow mainWindow)
        {
          mainWindow.KeyboardViewModel.ChangeKeyboard(EnumManager.KeyboardType.LowerCase);
        }
      }
      _hasTouched = false;
    }

    private void ChangeKeyboardToUpperCaseButton_Click(object sender, RoutedEventArgs e)
    {
      if (!_hasTouched)
      {
        var btn = sender as Button;
        if (btn == null)
        {
          return;
        }

        if (Window.GetWindow(btn) is SoftwareKeyboardMainWindow mainWindow)
        {
          mainWindow.KeyboardViewModel.ChangeKeyboard(EnumManager.KeyboardType.UpperCase);
        }
      }
      _hasTouched = false;
    }

    private void DoneButton_Click(object sender, RoutedEventArgs e)
    {
      if (!_hasTouched)
      {
        var btn = sender as Button;
        if (btn == null)
        {
          return;
        }

        if (Window.GetWindow(btn) is SoftwareKeyboardMainWindow mainWindow)
        {
          mainWindow.KeyboardViewModel.DoneText();
        }
      }
      _hasTouched = false;
    }

    /// <summary>
    /// Acts on lift rather than waiting for Click, then marks the touch so the Click that follows
    /// on this key is ignored.
    /// </summary>
    private void BackSpaceButton_PreviewTouchUp(object sender, TouchEventArgs e)
    {
      var btn = sender as Button;
      if (btn == null)
      {
        return;
      }

      if (Window.GetWindow(btn) is SoftwareKeyboardMainWindow mainWindow)
      {
        mainWindow.KeyboardViewModel.BackSpaceText();
      }
      // Set even when the host window is not a SoftwareKeyboardMainWindow, but not when sender is
      // not a Button, since that path returns first.
      _hasTouched = true;
    }

    private void DeleteButton_PreviewTouchUp(object sender, TouchEventArgs e)
    {
      var btn = sender as Button;
      if (btn == null)
      {
        return;
      }

      if (Window.GetWindow(btn) is SoftwareKeyboardMainWindow mainWindow)
      {
        mainWindow.KeyboardViewModel.DeleteText();
      }
      _hasTouched = true;
    }

    private void ClearButton_PreviewTouchUp(object sender, TouchEventArgs e)
    {
      var btn = sender as Button;
      if (btn == null)
      {
        return;
      }

      if (Window.GetWindow(btn) is SoftwareKeyboardMainWindow mainWindow)
      {
        mainWindow.KeyboardViewModel.ClearText();
      }
      _hasTouched = true;
    }

    private void ChangeKeyboardToLowerCaseButton_PreviewTouchUp(object sender, TouchEventArgs e)
    {
      var btn = sender as Button;
      if (btn == null)
      {
        return;
      }

      if (Window.GetWindow(btn) is SoftwareKeyboardMainWindow mainWindow)
      {
        mainWindow.KeyboardViewModel.ChangeKeyboard(EnumManager.KeyboardType.LowerCase);
      }
      _hasTouched = true;
    }

    private void ChangeKeyboardToUpperCaseButton_PreviewTouchUp(object sender, TouchEventArgs e)
    {
      var btn = sender as Button;
      if (btn == null)
      {
        return;
      }

      if (Window.GetWindow(btn) is SoftwareKeyboardMainWindow mainWindow)
      {
        mainWindow.KeyboardViewModel.ChangeKeyboard(EnumManager.KeyboardType.UpperCase);
      }
      _hasTouched = true;
    }

    private void DoneButton_PreviewTouchUp(object sender, TouchEventArgs e)
    {
      var btn = sender as Button;
      if (btn == null)
      {
        return;
      }

      if (Window.GetWindow(btn) is SoftwareKeyboardMainWindow mainWindow)
      {
        mainWindow.KeyboardViewModel.DoneText();
      }
      // After DoneText, the view model in DataContext is told of the touch-up with this view and
      // the original TouchEventArgs; a DataContext of any other type gets no call.
      _hasTouched = true;

      if (DataContext != null)
      {
        if (DataContext is IKeyboardViewModel obj)
        {
          obj.RaiseDoneButtonTouchUp(this, e);
        }
      }
    }

    /// <summary>
    /// Unlike the Click handlers, this ignores _hasTouched and performs no Done action itself; it
    /// only passes the left-button release to the view model, while DoneButton_Click makes the
    /// DoneText call.
    /// </summary>
    private void DoneButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      if (DataContext != null)
      {
        if (DataContext is IKeyboardViewModel obj)
        {
          obj.RaiseDoneButtonLeftMouseUp(this, e);
        }
      }
    }

    /// <summary>
    /// Touch path for text keys: sends the CommandParameter's string form like InputButton_Click,
    /// then sets the flag so that Click skips the same tap.
    /// </summary>
    private void InputButton_PreviewTouchUp(object sender, TouchEventArgs e)
    {
      var btn = sender as Button;
      if (btn == null)
      {
        return;
      }

      if (Window.GetWindow(btn) is SoftwareKeyboardMainWindow mainWindow)
      {
        string buttonText = btn.CommandParameter.ToString();
        mainWindow.KeyboardViewModel.InputText(buttonText);
      }
      _hasTouched = true;
    }
  }
}
