/*
 * Reads and writes Windows Forms control properties from any thread. Each method checks
 * InvokeRequired and, off the UI thread, runs the access through Control.Invoke, which blocks
 * until the UI thread has done it. The first group wraps Invoke in try/catch and hands failures to
 * Bugout. Its getters then return a fallback value, so the caller never sees the error. The second
 * group passes a delegate that points back at the same method, so the call re-enters on the UI
 * thread, and its exceptions reach the caller. Methods that take a parent marshal through parent,
 * so the target must live on parent's thread.
 */
using System;
using System.Windows.Forms;
using Utilities.LogFileOutput;

namespace Utilities
{
  /// <summary>
  /// Holds no state of its own: every method works only on the controls passed in.
  /// </summary>
  public static class CrossThreadUtil
  {
    #region Control Thread in Other thread
    /// <summary>
    /// Sets Enabled. On the UI thread it assigns directly; on any other thread it marshals the
    /// assignment and waits for it to finish.
    /// </summary>
    public static void enableControl(System.Windows.Forms.Control myControl, bool bEnabled)
    {
      if(myControl.InvokeRequired)
      {
        try
        {
          // Invoke is synchronous, so the property is already set when this returns. It throws if
          // the control has no window handle yet or is disposed, and that lands in the catch
          // below.
          myControl.Invoke((SetMethodInvoker)delegate { myControl.Enabled = bEnabled; });

        }
        catch(System.Exception ex)
        {
          // The exception is logged and swallowed, so the caller cannot tell that Enabled stayed
          // unchanged.
          Bugout.WriteFile(DebugLevels.DebugEnabled, "Annoying exception was caught: {0}", ex.Message);
          Bugout.CreateException(ex);
        }
      }
      else
      {
        myControl.Enabled = bEnabled;
      }
    }

    public static void textControl(System.Windows.Forms.Control myControl, string txt)
    {
      if(myControl.InvokeRequired)
      {
        try
        {
          myControl.Invoke((SetMethodInvoker)delegate { myControl.Text = txt; });

        }
        catch(System.Exception ex)
        {
          Bugout.CreateException(ex);
          Bugout.WriteFile(DebugLevels.DebugEnabled, "Annoying exception was caught: {0}", ex.Message);
        }
      }
      else
      {
        myControl.Text = txt;
      }
    }

    /// <summary>
    /// Returns the control's Text, or string.Empty when the cross-thread call fails.
    /// </summary>
    public static string getControlText(System.Windows.Forms.Control myControl)
    {
      string sText = string.Empty;
      if(myControl.InvokeRequired)
      {
        try
        {
          // The control is passed in as the invoker's argument a, but the body reads the captured
          // myControl. The boxed result is cast back with as, which yields null instead of
          // throwing when the result is not a string.
          sText = myControl.Invoke((GetMethodInvoker)delegate(System.Windows.Forms.Control a) { return myControl.Text; }, myControl) as string;

        }
        catch(System.Exception ex)
        {
          Bugout.CreateException(ex);
          Bugout.WriteFile(DebugLevels.DebugEnabled, "Annoying exception was caught: {0}", ex.Message);
          sText = string.Empty;
        }
      }
      else
      {
        sText = myControl.Text;
      }
      return sText;
    }

    /// <summary>
    /// Marshals through parent, not through the combo box, so myControl must belong to parent's UI
    /// thread. Returns the selected item, which is null when nothing is selected, or string.Empty
    /// after a failed Invoke.
    /// </summary>
    public static object getComboBoxSelectedItem(System.Windows.Forms.Control parent, System.Windows.Forms.ComboBox myControl)
    {
      object sText = string.Empty;
      if(parent.InvokeRequired)
      {
        try
        {
          sText = parent.Invoke((GetMethodInvoker)delegate(System.Windows.Forms.Control a) { return myControl.SelectedItem; }, myControl);

        }
        catch(System.Exception ex)
        {
          Bugout.CreateException(ex);
          Bugout.WriteFile(DebugLevels.DebugEnabled, "Annoying exception was caught: {0}", ex.Message);
          sText = string.Empty;
        }
      }
      else
      {
        sText = myControl.SelectedItem;
      }
      return sText;
    }

    /// <summary>
    /// Returns SelectedIndex boxed as object: an int, which is -1 when nothing is selected. After a
    /// failed Invoke it returns string.Empty instead, so callers must check the type before
    /// unboxing.
    /// </summary>
    public static object getComboBoxSelectedIndex(System.Windows.Forms.Control parent, System.Windows.Forms.ComboBox myControl)
    {
      object sText = string.Empty;
      if (parent.InvokeRequired)
      {
        try
        {
          sText = parent.Invoke((GetMethodInvoker)delegate(System.Windows.Forms.Control a) { return myControl.SelectedIndex; }, myControl);
        }
        catch(System.Exception ex)
        {
          Bugout.CreateException(ex);
          Bugout.WriteFile(DebugLevels.DebugEnabled, "Annoying exception was caught: {0}", ex.Message);
          sText = string.Empty;
        }
      }
      else
      {
        sText = myControl.SelectedIndex;
      }
      return sText;
    }

    /// <summary>
    /// The two branches select differently. Off the UI thread, SelectedItem is assigned the string
    /// itself, which matches only by the items' own equality. On the UI thread, items are compared
    /// by their ToString text.
    /// </summary>
    public static void setComboBoxSelectedItem(System.Windows.Forms.Control parent, System.Windows.Forms.ComboBox myControl, string selectedText)
    {
      if(parent.InvokeRequired)
      {
        try
        {
          parent.Invoke((SetMethodInvoker)delegate { myControl.SelectedItem = selectedText; });

        }
        catch(System.Exception ex)
        {
          Bugout.CreateException(ex);
          Bugout.WriteFile(DebugLevels.DebugEnabled, "Annoying exception was caught: {0}", ex.Message);
        }
      }
      else
      {
        // index starts at -1 and counts up, so inside the loop it is the current item's position.
        // For items A, B, C and selectedText "B", the loop stops with index 1.
        int index = -1;
        bool bFind = false;
        if(myControl.Items.Count > 0)
        {
          foreach(object p in myControl.Items)
          {
            index++;
            string r = p.ToString();
            // An ordinal, case-sensitive comparison. When items repeat, the first match wins.
            if(String.Equals(r, selectedText))
            {
              bFind = true;
              break;
            }
          }
        }
        // When nothing matches or the list is empty, the current selection is left as it was.
        if(bFind)
          myControl.SelectedIndex = index;
      }
    }

    /// <summary>
    /// An out-of-range index makes the SelectedIndex setter throw. Off the UI thread that is caught
    /// and logged; on the UI thread it reaches the caller.
    /// </summary>
    public static void setComboBoxSelectedIndex(System.Windows.Forms.Control parent, System.Windows.Forms.ComboBox myControl, int index)
    {
      if(parent.InvokeRequired)
      {
        try
        {
          parent.Invoke((SetMethodInvoker)delegate { myControl.SelectedIndex = index; });

        }
        catch(System.Exception ex)
        {
          Bugout.CreateException(ex);
          Bugout.WriteFile(DebugLevels.DebugEnabled, "Annoying exception was caught: {0}", ex.Message);
        }
      }
      else
      {
        myControl.SelectedIndex = index;
      }
    }

    /// <summary>
    /// Appends one item at the end; an equal item already in the list is not detected, so
    /// duplicates can build up.
    /// </summary>
    public static void ComboBoxAddItem(System.Windows.Forms.Control parent, System.Windows.Forms.ComboBox myControl, object item)
    {
      if(parent.InvokeRequired)
      {
        try
        {
          parent.Invoke((SetMethodInvoker)delegate { myControl.Items.Add(item); });
        }
        catch(System.Exception ex)
        {
          Bugout.CreateException(ex);
          Bugout.WriteFile(DebugLevels.DebugEnabled, "Annoying exception was caught: {0}", ex.Message);
        }
      }
      else
      {
        myControl.Items.Add(item);
      }
    }

    /// <summary>
    /// bEnabled here drives Visible: true shows the control, false hides it.
    /// </summary>
    public static void visibleControl(System.Windows.Forms.Control myControl, bool bEnabled)
    {
      if(myControl.InvokeRequired)
      {
        try
        {
          myControl.Invoke((SetMethodInvoker)delegate { myControl.Visible = bEnabled; });

        }
        catch(System.Exception ex)
        {
          Bugout.CreateException(ex);
          Bugout.WriteFile(DebugLevels.DebugEnabled, "Annoying exception was caught: {0}", ex.Message);
        }
      }
      else
      {
        myControl.Visible = bEnabled;
      }
    }

    /// <summary>
    /// Assigning a new Checked value raises the box's CheckedChanged handlers on the UI thread.
    /// </summary>
    public static void setCheckBoxControl(System.Windows.Forms.Control parent, System.Windows.Forms.CheckBox myControl, bool bChecked)
    {
      if(parent.InvokeRequired)
      {
        try
        {
          parent.Invoke((SetMethodInvoker)delegate { myControl.Checked = bChecked; });
        }
        catch(System.Exception ex)
        {
          Bugout.CreateException(ex);
          Bugout.WriteFile(DebugLevels.DebugEnabled, "Annoying exception was caught: {0}", ex.Message);
        }
      }
      else
      {
        myControl.Checked = bChecked;
      }
    }

    /// <summary>
    /// Returns a boxed bool. false also stands for a failed cross-thread read, so a failure looks
    /// the same as an unchecked box.
    /// </summary>
    public static object getCheckBoxControl(System.Windows.Forms.Control parent, System.Windows.Forms.CheckBox myControl)
    {
      object bCheck = false;
      if(parent.InvokeRequired)
      {
        try
        {
          bCheck = parent.Invoke((GetMethodInvoker)delegate(System.Windows.Forms.Control a) { return myControl.Checked; }, myControl);
        }
        catch(System.Exception ex)
        {
          Bugout.CreateException(ex);
          Bugout.WriteFile(DebugLevels.DebugEnabled, "Annoying exception was caught: {0}", ex.Message);
          bCheck = false;
        }
      }
      else
      {
        bCheck = myControl.Checked;
      }
      return bCheck;
    }

    /// <summary>
    /// With AutoCheck on, setting a radio button to true clears the other radio buttons in the same
    /// container.
    /// </summary>
    public static void setRadioButtonControl(System.Windows.Forms.Control parent, System.Windows.Forms.RadioButton myControl, bool bChecked)
    {
      if(parent.InvokeRequired)
      {
        try
        {
          parent.Invoke((SetMethodInvoker)delegate { myControl.Checked = bChecked; });
        }
        catch(System.Exception ex)
        {
          Bugout.CreateException(ex);
          Bugout.WriteFile(DebugLevels.DebugEnabled, "Annoying exception was caught: {0}", ex.Message);
        }
      }
      else
      {
        myControl.Checked = bChecked;
      }
    }

    /// <summary>
    /// Same contract as getCheckBoxControl: the boxed Checked value, or false after a failed
    /// Invoke.
    /// </summary>
    public static object getRadioButtonControl(System.Windows.Forms.Control parent, System.Windows.Forms.RadioButton myControl)
    {
      object bCheck = false;
      if(parent.InvokeRequired)
      {
        try
        {
          bCheck = parent.Invoke((GetMethodInvoker)delegate(System.Windows.Forms.Control a) { return myControl.Checked; }, myControl);
        }
        catch(System.Exception ex)
        {
          Bugout.CreateException(ex);
          Bugout.WriteFile(DebugLevels.DebugEnabled, "Annoying exception was caught: {0}", ex.Message);
          bCheck = false;
        }
      }
      else
      {
        bCheck = myControl.Checked;
      }
      return bCheck;
    }

    /// <summary>
    /// Show and Hide set Visible to true and false, so this matches visibleControl but accepts only
    /// a PictureBox.
    /// </summary>
    public static void DisplayPictureBox(System.Windows.Forms.PictureBox myControl, bool bEnabled)
    {
      if (myControl.InvokeRequired)
      {
        try
        {
          myControl.Invoke((SetMethodInvoker)delegate
          {
            if (bEnabled)
              myControl.Show();
            else
              myControl.Hide();
          });
        }
        catch (System.Exception ex)
        {
          Bugout.CreateException(ex);
          Bugout.WriteFile(DebugLevels.DebugEnabled, "Annoying exception was caught: {0}", ex.Message);
        }
      }
      else
      {
        if (bEnabled)
          myControl.Show();
        else
          myControl.Hide();
      }
    }
    #endregion

    #region Control Thread in Other thread General:V3.3

    #region Delegate Declarations
    /// <summary>
    /// These private delegates match the signatures of the methods below, so each method can pass
    /// itself to Invoke.
    /// </summary>
    private delegate string callback_returnText(System.Windows.Forms.Control myControl);

    private delegate void callback_statusStripControl(System.Windows.Forms.Control myControl,
      ToolStripStatusLabel lbl, string txt);

    private delegate void callback_textControl(System.Windows.Forms.Control myControl, string txt);

    private delegate void callback_radioButtonControl(System.Windows.Forms.Control myControl, bool bChecked);

    private delegate void callback_buttonControl(System.Windows.Forms.Control myControl, bool bEnabled);

    #endregion Delegate Declarations

    #region Non Delegate Methods

    //for combobox
    public static void textComboControl(System.Windows.Forms.Control myControl, string txt)
    {
      // Off the UI thread the method re-invokes itself; there InvokeRequired is false and the else
      // branch runs, so it recurses only one level.
      if(myControl.InvokeRequired)
      {
        callback_textControl ct = new callback_textControl(textComboControl);
        myControl.Invoke(ct, new object[] { myControl, txt });
      }
      else
      {
        // myControl must be a ComboBox; any other control makes the as-cast return null and the
        // next line throw NullReferenceException.
        System.Windows.Forms.ComboBox cbox = myControl as System.Windows.Forms.ComboBox;
        cbox.SelectedItem = txt;
      }
    }

    /// <summary>
    /// A ToolStripStatusLabel is not a Control, so the owning strip or form is passed as myControl
    /// to pick the thread.
    /// </summary>
    public static void statusStripControl(System.Windows.Forms.Control myControl, ToolStripStatusLabel label,
      string txt)
    {
      if(myControl.InvokeRequired)
      {
        callback_statusStripControl ct = new callback_statusStripControl(statusStripControl);
        myControl.Invoke(ct, new object[] { myControl, label, txt });
      }
      else
      {
        label.Text = txt;
      }
    }

    public static void radioButtonControl(System.Windows.Forms.Control myControl, bool bChecked)
    {
      if(myControl.InvokeRequired)
      {
        callback_radioButtonControl rt = new callback_radioButtonControl(radioButtonControl);
        myControl.Invoke(rt, new object[] { myControl, bChecked });
      }
      else
      {
        // Requires a RadioButton; any other control makes the as-cast null and the assignment
        // throw.
        System.Windows.Forms.RadioButton radioBox = myControl as System.Windows.Forms.RadioButton;
        radioBox.Checked = bChecked;
      }
    }

    public static void buttonControl(System.Windows.Forms.Control myControl, bool bEnabled)
    {
      if(myControl.InvokeRequired)
      {
        callback_buttonControl bt = new callback_buttonControl(buttonControl);
        myControl.Invoke(bt, new object[] { myControl, bEnabled });
      }
      else
      {
        // Accepts only a Button through the as-cast, even though every Control has Enabled.
        System.Windows.Forms.Button btn = myControl as System.Windows.Forms.Button;
        btn.Enabled = bEnabled;
      }
    }

    public static string returnText(System.Windows.Forms.Control myControl)
    {
      if(myControl.InvokeRequired)
      {
        callback_returnText cntText = new callback_returnText(returnText);
        object objText = myControl.Invoke(cntText, new object[] { myControl });
        // Invoke returns the delegate's string as an object; ToString turns it back into a string.
        return objText.ToString();
      }
      else
      {
        return myControl.Text;
      }
    }

    public static string returnComboText(System.Windows.Forms.Control myControl)
    {
      if (myControl.InvokeRequired)
      {
        callback_returnText cntText = new callback_returnText(returnComboText);
        object objText = myControl.Invoke(cntText, new object[] { myControl });
        return objText.ToString();
      }
      else
      {
        string curMessageText = string.Empty;
        // The null check turns a null Text into string.Empty. A control that is not a ComboBox
        // fails the as-cast and throws here.
        if (((((myControl as System.Windows.Forms.ComboBox).Text)) != null))
        {
          curMessageText = (((System.Windows.Forms.ComboBox)myControl).Text);
        }
        return curMessageText;
      }
    }
    #endregion

    #endregion
  }
}
