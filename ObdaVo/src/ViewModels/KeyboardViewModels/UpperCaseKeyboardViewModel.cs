/*
 * Builds the navigation graph for an upper-case on-screen keyboard so a cursor can move between
 * keys with left, right, up and down steps. The Cursors dictionary creates every key first, and
 * the constructor then links each one to its four neighbours and picks the starting key. Setting
 * IsInputFileName to true relinks some keys so that the αβγ key is skipped. The two Raise methods
 * pass Done-button input from the view to whoever subscribed to the matching event.
 */
using System;
using System.Collections.Generic;
using Prism.Mvvm;
using ObdaVo.Core.Interfaces;
using ObdaVo.Models;

namespace ObdaVo.ViewModels.KeyboardViewModels
{
    public class UpperCaseKeyboardViewModel : BindableBase, IKeyboardViewModel
    {
        /// <summary>
        /// These fire only through RaiseDoneButtonLeftMouseUp and RaiseDoneButtonTouchUp below.
        /// </summary>
        public event EventHandler<EventArgs> DoneButtonLeftMouseUp;
        public event EventHandler<EventArgs> DoneButtonTouchUp;

        /// <summary>
        /// Backing field for IsInputFileName. The setter reads it again after SetProperty has
        /// stored the new value.
        /// </summary>
        private bool _isInputFileName;
        public bool IsInputFileName
        {
            get { return _isInputFileName; }
            set
            {
                // SetProperty raises PropertyChanged only when the value actually changes. The
                // relinking below still runs on every true assignment, and running it twice gives
                // the same links.
                SetProperty(ref _isInputFileName, value);
                // Only a true value changes links; assigning false just stores the flag. Starting
                // from the constructor's wiring, these lines redirect all sixteen links that
                // pointed to αβγ1 or αβγ2, so afterwards no Cursor leads to either αβγ entry.
                if(_isInputFileName)
                {
                    // Vertical wrap now goes from "!" and "@" straight to Caps and Z on the row
                    // above the space bar, and back down again, instead of through αβγ.
                    Cursors["!"].SetNextKeys(Cursors["Right"], Cursors["@"], Cursors["Caps"], Cursors["Q"]);
                    Cursors["@"].SetNextKeys(Cursors["!"], Cursors["#"], Cursors["Z"], Cursors["W"]);
                    Cursors["Caps"].SetNextKeys(Cursors["|2"], Cursors["Z"], Cursors["Q"], Cursors["!"]);
                    Cursors["Z"].SetNextKeys(Cursors["Caps"], Cursors["X"], Cursors["A"], Cursors["@"]);
                    // Moving right from Clear now lands directly on the space bar.
                    Cursors["Clear1"].SetNextKeys(Cursors["~"], Cursors["Space1"], Cursors["|1"], Cursors["Done1"]);
                    Cursors["Clear2"].SetNextKeys(Cursors["~"], Cursors["Space1"], Cursors["|2"], Cursors["Done2"]);
                    // Moving left from any Space cell now lands on Clear2 instead of αβγ2.
                    Cursors["Space1"].SetNextKeys(Cursors["Clear2"], Cursors["Done1"], Cursors["X"], Cursors["#"]);
                    Cursors["Space2"].SetNextKeys(Cursors["Clear2"], Cursors["Done1"], Cursors["C"], Cursors["$"]);
                    Cursors["Space3"].SetNextKeys(Cursors["Clear2"], Cursors["Done1"], Cursors["V"], Cursors["%"]);
                    Cursors["Space4"].SetNextKeys(Cursors["Clear2"], Cursors["Done1"], Cursors["B"], Cursors["^"]);
                    Cursors["Space5"].SetNextKeys(Cursors["Clear2"], Cursors["Done1"], Cursors["N"], Cursors["&"]);
                    Cursors["Space6"].SetNextKeys(Cursors["Clear2"], Cursors["Done1"], Cursors["M"], Cursors["*"]);
                    Cursors["Space7"].SetNextKeys(Cursors["Clear2"], Cursors["Done1"], Cursors["<"], Cursors["("]);
                    Cursors["Space8"].SetNextKeys(Cursors["Clear2"], Cursors["Done1"], Cursors[">"], Cursors[")"]);
                    Cursors["Space9"].SetNextKeys(Cursors["Clear2"], Cursors["Done1"], Cursors["?"], Cursors["_"]);
                    Cursors["Space10"].SetNextKeys(Cursors["Clear2"], Cursors["Done1"], Cursors["~"], Cursors["+"]);
                }
            }
        }

        /// <summary>
        /// Dictionary keys are unique, but a Cursor's Key can repeat. BackSpace, Delete, |, Clear,
        /// αβγ, Space and Done each have several entries because one wide key spans several
        /// columns, and each entry remembers the column the cursor came from. This is a field
        /// initializer, so every entry exists before the constructor body starts looking them up. A
        /// lookup with a missing string throws KeyNotFoundException.
        /// </summary>
        public Dictionary<string, Cursor> Cursors { get; } = new Dictionary<string, Cursor>()
        {
            {"Left", new Cursor("Left")},
            {"Right", new Cursor("Right")},
            {"!", new Cursor("!")},
            {"@", new Cursor("@")},
            {"#", new Cursor("#")},
            {"$", new Cursor("$")},
            {"%", new Cursor("%")},
            {"^", new Cursor("^")},
            {"&", new Cursor("&")},
            {"*", new Cursor("*")},
            {"(", new Cursor("(")},
            {")", new Cursor(")")},
            {"_", new Cursor("_")},
            {"+", new Cursor("+")},
            {"BackSpace1", new Cursor("BackSpace")},
            {"BackSpace2", new Cursor("BackSpace")},
            {"Q", new Cursor("Q")},
            {"W", new Cursor("W")},
            {"E", new Cursor("E")},
            {"R", new Cursor("R")},
            {"T", new Cursor("T")},
            {"Y", new Cursor("Y")},
            {"U", new Cursor("U")},
            {"I", new Cursor("I")},
            {"O", new Cursor("O")},
            {"P", new Cursor("P")},
            {"{", new Cursor("{")},
            {"}", new Cursor("}")},
            {"Delete1", new Cursor("Delete")},
            {"Delete2", new Cursor("Delete")},
            {"A", new Cursor("A")},
            {"S", new Cursor("S")},
            {"D", new Cursor("D")},
            {"F", new Cursor("F")},
            {"G", new Cursor("G")},
            {"H", new Cursor("H")},
            {"J", new Cursor("J")},
            {"K", new Cursor("K")},
            {"L", new Cursor("L")},
            {":", new Cursor(":")},
            {"\"", new Cursor("\"")},
            {"|1", new Cursor("|")},
            {"|2", new Cursor("|")},
            {"Caps", new Cursor("Caps")},
            {"Z", new Cursor("Z")},
            {"X", new Cursor("X")},
            {"C", new Cursor("C")},
            {"V", new Cursor("V")},
            {"B", new Cursor("B")},
            {"N", new Cursor("N")},
            {"M", new Cursor("M")},
            {"<", new Cursor("<")},
            {">", new Cursor(">")},
            {"?", new Cursor("?")},
            {"~", new Cursor("~")},
            {"Clear1", new Cursor("Clear")},
            {"Clear2", new Cursor("Clear")},
            {"αβγ1", new Cursor("αβγ")},
            {"αβγ2", new Cursor("αβγ")},
            {"Space1", new Cursor("Space")},
            {"Space2", new Cursor("Space")},
            {"Space3", new Cursor("Space")},
            {"Space4", new Cursor("Space")},
            {"Space5", new Cursor("Space")},
            {"Space6", new Cursor("Space")},
            {"Space7", new Cursor("Space")},
            {"Space8", new Cursor("Space")},
            {"Space9", new Cursor("Space")},
            {"Space10", new Cursor("Space")},
            {"Done1", new Cursor("Done")},
            {"Done2", new Cursor("Done")}
        };
        /// <summary>
        /// Get-only, so it can be assigned only in the constructor. It holds the Cursor where
        /// navigation starts.
        /// </summary>
        public Cursor DefaultKey { get; }

        /// <summary>
        /// Horizontally every key forms one ring in reading order: the last key of a row links
        /// right to the first key of the next row, Done links right back to Left, and Left links
        /// left to Done2. Vertically each column also wraps around, from the top row to the bottom
        /// row and back.
        /// </summary>
        public UpperCaseKeyboardViewModel()
        {
            // Left and Right sit at the top of the two columns that the wide keys cover. Up from
            // them wraps to Done1 and Done2, and down goes to BackSpace1 and BackSpace2.
            Cursors["Left"]
                .SetNextKeys(Cursors["Done2"], Cursors["Right"], Cursors["Done1"], Cursors["BackSpace1"]);
            Cursors["Right"]
                .SetNextKeys(Cursors["Left"], Cursors["!"], Cursors["Done2"], Cursors["BackSpace2"]);
            // Up from each top-row symbol wraps to the bottom row. "!" and "@" lead to the two αβγ
            // entries, and # through + lead to Space1 through Space10.
            Cursors["!"]
                .SetNextKeys(Cursors["Right"], Cursors["@"], Cursors["αβγ1"], Cursors["Q"]);
            Cursors["@"]
                .SetNextKeys(Cursors["!"], Cursors["#"], Cursors["αβγ2"], Cursors["W"]);
            Cursors["#"]
                .SetNextKeys(Cursors["@"], Cursors["$"], Cursors["Space1"], Cursors["E"]);
            Cursors["$"]
                .SetNextKeys(Cursors["#"], Cursors["%"], Cursors["Space2"], Cursors["R"]);
            Cursors["%"]
                .SetNextKeys(Cursors["$"], Cursors["^"], Cursors["Space3"], Cursors["T"]);
            Cursors["^"]
                .SetNextKeys(Cursors["%"], Cursors["&"], Cursors["Space4"], Cursors["Y"]);
            Cursors["&"]
                .SetNextKeys(Cursors["^"], Cursors["*"], Cursors["Space5"], Cursors["U"]);
            Cursors["*"]
                .SetNextKeys(Cursors["&"], Cursors["("], Cursors["Space6"], Cursors["I"]);
            Cursors["("]
                .SetNextKeys(Cursors["*"], Cursors[")"], Cursors["Space7"], Cursors["O"]);
            Cursors[")"]
                .SetNextKeys(Cursors["("], Cursors["_"], Cursors["Space8"], Cursors["P"]);
            Cursors["_"]
                .SetNextKeys(Cursors[")"], Cursors["+"], Cursors["Space9"], Cursors["{"]);
            // "+" ends the first row, so moving right continues to BackSpace at the start of the
            // second row.
            Cursors["+"]
                .SetNextKeys(Cursors["_"], Cursors["BackSpace1"], Cursors["Space10"], Cursors["}"]);
            // The 1 and 2 variants of a wide key keep the column. For example, going down from
            // Right visits BackSpace2, Delete2, |2, Clear2 and Done2, then wraps back to Right,
            // while the same path from Left stays on the 1 entries.
            Cursors["BackSpace1"]
                .SetNextKeys(Cursors["+"], Cursors["Q"], Cursors["Left"], Cursors["Delete1"]);
            Cursors["BackSpace2"]
                .SetNextKeys(Cursors["+"], Cursors["Q"], Cursors["Right"], Cursors["Delete2"]);
            // Moving left from the first letter of a row always enters the 2 variant of the wide
            // key before it. Delete2 and |2 work the same way.
            Cursors["Q"]
                .SetNextKeys(Cursors["BackSpace2"], Cursors["W"], Cursors["!"], Cursors["Caps"]);
            Cursors["W"]
                .SetNextKeys(Cursors["Q"], Cursors["E"], Cursors["@"], Cursors["A"]);
            Cursors["E"]
                .SetNextKeys(Cursors["W"], Cursors["R"], Cursors["#"], Cursors["S"]);
            Cursors["R"]
                .SetNextKeys(Cursors["E"], Cursors["T"], Cursors["$"], Cursors["D"]);
            Cursors["T"]
                .SetNextKeys(Cursors["R"], Cursors["Y"], Cursors["%"], Cursors["F"]);
            Cursors["Y"]
                .SetNextKeys(Cursors["T"], Cursors["U"], Cursors["^"], Cursors["G"]);
            Cursors["U"]
                .SetNextKeys(Cursors["Y"], Cursors["I"], Cursors["&"], Cursors["H"]);
            Cursors["I"]
                .SetNextKeys(Cursors["U"], Cursors["O"], Cursors["*"], Cursors["J"]);
            Cursors["O"]
                .SetNextKeys(Cursors["I"], Cursors["P"], Cursors["("], Cursors["K"]);
            Cursors["P"]
                .SetNextKeys(Cursors["O"], Cursors["{"], Cursors[")"], Cursors["L"]);
            Cursors["{"]
                .SetNextKeys(Cursors["P"], Cursors["}"], Cursors["_"], Cursors[":"]);
            // "}" ends its row, so moving right leads to Delete1 on the next row.
            Cursors["}"]
                .SetNextKeys(Cursors["{"], Cursors["Delete1"], Cursors["+"], Cursors["\""]);
            Cursors["Delete1"]
                .SetNextKeys(Cursors["}"], Cursors["A"], Cursors["BackSpace1"], Cursors["|1"]);
            Cursors["Delete2"]
                .SetNextKeys(Cursors["}"], Cursors["A"], Cursors["BackSpace2"], Cursors["|2"]);
            Cursors["A"]
                .SetNextKeys(Cursors["Delete2"], Cursors["S"], Cursors["W"], Cursors["Z"]);
            Cursors["S"]
                .SetNextKeys(Cursors["A"], Cursors["D"], Cursors["E"], Cursors["X"]);
            Cursors["D"]
                .SetNextKeys(Cursors["S"], Cursors["F"], Cursors["R"], Cursors["C"]);
            Cursors["F"]
                .SetNextKeys(Cursors["D"], Cursors["G"], Cursors["T"], Cursors["V"]);
            Cursors["G"]
                .SetNextKeys(Cursors["F"], Cursors["H"], Cursors["Y"], Cursors["B"]);
            Cursors["H"]
                .SetNextKeys(Cursors["G"], Cursors["J"], Cursors["U"], Cursors["N"]);
            Cursors["J"]
                .SetNextKeys(Cursors["H"], Cursors["K"], Cursors["I"], Cursors["M"]);
            Cursors["K"]
                .SetNextKeys(Cursors["J"], Cursors["L"], Cursors["O"], Cursors["<"]);
            Cursors["L"]
                .SetNextKeys(Cursors["K"], Cursors[":"], Cursors["P"], Cursors[">"]);
            Cursors[":"]
                .SetNextKeys(Cursors["L"], Cursors["\""], Cursors["{"], Cursors["?"]);
            // Down from the quote key goes to "~", the last key of the row below.
            Cursors["\""]
                .SetNextKeys(Cursors[":"], Cursors["|1"], Cursors["}"], Cursors["~"]);
            Cursors["|1"]
                .SetNextKeys(Cursors["\""], Cursors["Caps"], Cursors["Delete1"], Cursors["Clear1"]);
            Cursors["|2"]
                .SetNextKeys(Cursors["\""], Cursors["Caps"], Cursors["Delete2"], Cursors["Clear2"]);
            // The third row is shifted one column against the rows above, so Caps sits under Q and
            // Z under A.
            Cursors["Caps"]
                .SetNextKeys(Cursors["|2"], Cursors["Z"], Cursors["Q"], Cursors["αβγ1"]);
            Cursors["Z"]
                .SetNextKeys(Cursors["Caps"], Cursors["X"], Cursors["A"], Cursors["αβγ2"]);
            Cursors["X"]
                .SetNextKeys(Cursors["Z"], Cursors["C"], Cursors["S"], Cursors["Space1"]);
            Cursors["C"]
                .SetNextKeys(Cursors["X"], Cursors["V"], Cursors["D"], Cursors["Space2"]);
            Cursors["V"]
                .SetNextKeys(Cursors["C"], Cursors["B"], Cursors["F"], Cursors["Space3"]);
            Cursors["B"]
                .SetNextKeys(Cursors["V"], Cursors["N"], Cursors["G"], Cursors["Space4"]);
            Cursors["N"]
                .SetNextKeys(Cursors["B"], Cursors["M"], Cursors["H"], Cursors["Space5"]);
            Cursors["M"]
                .SetNextKeys(Cursors["N"], Cursors["<"], Cursors["J"], Cursors["Space6"]);
            Cursors["<"]
                .SetNextKeys(Cursors["M"], Cursors[">"], Cursors["K"], Cursors["Space7"]);
            Cursors[">"]
                .SetNextKeys(Cursors["<"], Cursors["?"], Cursors["L"], Cursors["Space8"]);
            Cursors["?"]
                .SetNextKeys(Cursors[">"], Cursors["~"], Cursors[":"], Cursors["Space9"]);
            // Down from "~" wraps through the last space cell, and moving right continues to Clear
            // at the start of the bottom row.
            Cursors["~"]
                .SetNextKeys(Cursors["?"], Cursors["Clear1"], Cursors["\""], Cursors["Space10"]);
            Cursors["Clear1"]
                .SetNextKeys(Cursors["~"], Cursors["αβγ1"], Cursors["|1"], Cursors["Done1"]);
            Cursors["Clear2"]
                .SetNextKeys(Cursors["~"], Cursors["αβγ1"], Cursors["|2"], Cursors["Done2"]);
            // αβγ covers the Caps and Z columns, so up and down keep whichever column the entry
            // belongs to. Moving left from either entry lands on Clear2.
            Cursors["αβγ1"]
                .SetNextKeys(Cursors["Clear2"], Cursors["Space1"], Cursors["Caps"], Cursors["!"]);
            Cursors["αβγ2"]
                .SetNextKeys(Cursors["Clear2"], Cursors["Space1"], Cursors["Z"], Cursors["@"]);
            // The space bar covers ten columns, X through ~. Each numbered cell goes up to its own
            // column and down wraps to the matching top-row symbol, while left and right lead to
            // the same keys for every cell.
            Cursors["Space1"]
                .SetNextKeys(Cursors["αβγ2"], Cursors["Done1"], Cursors["X"], Cursors["#"]);
            Cursors["Space2"]
                .SetNextKeys(Cursors["αβγ2"], Cursors["Done1"], Cursors["C"], Cursors["$"]);
            Cursors["Space3"]
                .SetNextKeys(Cursors["αβγ2"], Cursors["Done1"], Cursors["V"], Cursors["%"]);
            Cursors["Space4"]
                .SetNextKeys(Cursors["αβγ2"], Cursors["Done1"], Cursors["B"], Cursors["^"]);
            Cursors["Space5"]
                .SetNextKeys(Cursors["αβγ2"], Cursors["Done1"], Cursors["N"], Cursors["&"]);
            Cursors["Space6"]
                .SetNextKeys(Cursors["αβγ2"], Cursors["Done1"], Cursors["M"], Cursors["*"]);
            Cursors["Space7"]
                .SetNextKeys(Cursors["αβγ2"], Cursors["Done1"], Cursors["<"], Cursors["("]);
            Cursors["Space8"]
                .SetNextKeys(Cursors["αβγ2"], Cursors["Done1"], Cursors[">"], Cursors[")"]);
            Cursors["Space9"]
                .SetNextKeys(Cursors["αβγ2"], Cursors["Done1"], Cursors["?"], Cursors["_"]);
            Cursors["Space10"]
                .SetNextKeys(Cursors["αβγ2"], Cursors["Done1"], Cursors["~"], Cursors["+"]);
            // Done is the last key, so moving right wraps to Left. Down also wraps, to Left for
            // Done1 and to Right for Done2.
            Cursors["Done1"]
                .SetNextKeys(Cursors["Space10"], Cursors["Left"], Cursors["Clear1"], Cursors["Left"]);
            Cursors["Done2"]
                .SetNextKeys(Cursors["Space10"], Cursors["Left"], Cursors["Clear2"], Cursors["Right"]);

            // Navigation starts on "!", the first character key, rather than on the Left or Right
            // keys before it.
            DefaultKey = Cursors["!"];
        }

        /// <summary>
        /// Forwards the caller's sender and args without change. Nothing happens when there are no
        /// subscribers.
        /// </summary>
        public void RaiseDoneButtonLeftMouseUp(object sender, EventArgs e)
        {
            DoneButtonLeftMouseUp?.Invoke(sender, e);
        }

        /// <summary>
        /// Same as the mouse variant but for touch release, so a view can route both inputs into
        /// one pair of events.
        /// </summary>
        public void RaiseDoneButtonTouchUp(object sender, EventArgs e)
        {
            DoneButtonTouchUp?.Invoke(sender, e);
        }
    }
}
