/*
 * Declares the callback signatures the UI classes hold. RadioButton reports itself through
 * RadioFocus, SelectableTextButton passes itself through PassObject, StringTextButton passes its
 * text through PassString, and Button2d-based buttons such as DragAndDropButton take a
 * parameterless ButtonClick.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;

namespace Object2d
{
    public delegate void PassBasic2d(Basic2d i);
    public delegate void PassObject(Object i);
    public delegate void PassString(String i);
    public delegate void PassTwoStrings(String i, String j);
    public delegate void PassInt(int i);
    public delegate void PassTwoObjects(object i, object j);
    public delegate void PassThreeObjects(object i, object j, object k);

    public delegate void ValueReturn(int value, int value2);

    public delegate void ButtonClick();

    public delegate void RadioFocus(RadioButton focus);

    public delegate void FocusClick(TextBox focusItem);

    public delegate void StringDelegate(string info);
}
