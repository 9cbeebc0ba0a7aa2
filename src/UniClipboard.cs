/*
 * Static clipboard front end that forwards SetText and GetText to a lazily created IBoard. The
 * getter always creates an AndroidBoard, which calls static methods of a Java clipboard class.
 * EditorBoard reads and writes GUIUtility.systemCopyBuffer instead.
 */
using UnityEngine;

public class UniClipboard
{
  private static IBoard _board;
  static IBoard board
  {
    get
    {
      if (_board == null)
      {
        _board = new AndroidBoard();
      }
      return _board;
    }
  }

  public static void SetText(string str)
  {
    Debug.Log("SetText");
    board.SetText(str);
  }

  public static string GetText()
  {
    return board.GetText();
  }
}

class EditorBoard : IBoard
{
  public void SetText(string str)
  {
    GUIUtility.systemCopyBuffer = str;
  }

  public string GetText()
  {
    return GUIUtility.systemCopyBuffer;
  }
}

class AndroidBoard : IBoard
{
  private AndroidJavaClass cb = new AndroidJavaClass("jp.ne.donuts.uniclipboard.Clipboard");
  public void SetText(string str)
  {
    Debug.Log("Set Text At AndroidBoard: " + str);
    cb.CallStatic("setText", str);
  }

  public string GetText()
  {
    return cb.CallStatic<string>("getText");
  }
}
