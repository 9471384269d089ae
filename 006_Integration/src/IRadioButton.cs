/*
 * A selectable option with a boolean value and a name that can be read and set.
 */
using System.Runtime.Hosting;

public interface IRadioButton {
    bool Value { set; get; }
    string name { set; get; }
}
