/*
 * Gives the two directions a zoom step can take: in or out.
 */
using System.Windows;
using System.Windows.Controls;
using System.Printing;

namespace Antelope
{
    public enum ZoomDirection { In, Out }

}
