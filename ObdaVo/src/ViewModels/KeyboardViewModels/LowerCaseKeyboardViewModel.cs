/*
 * Models a lower-case on-screen keyboard as a set of named Cursor nodes, each linked to four
 * neighbors, so a position can be moved from key to key. The Cursors initializer creates every
 * node before the constructor body runs. The constructor then calls SetNextKeys on each entry and
 * leaves DefaultKey on the "1" key. Setting IsInputFileName to true calls SetNextKeys again on the
 * keys that border αβγ1 and αβγ2, giving them neighbors that no longer name either αβγ entry. The
 * two Done events fire only through the Raise methods, which pass the caller's sender and
 * arguments through unchanged.
 */
using ObdaVo.Core.Interfaces;
using ObdaVo.Models;
using System;
using System.Collections.Generic;

namespace ObdaVo.ViewModels.KeyboardViewModels
{
    /// <summary>
    /// Implements IKeyboardViewModel on top of Prism's BindableBase. IsInputFileName is the only
    /// property that raises change notification. The key graph lives in the Cursor objects held by
    /// Cursors: SetNextKeys is called on those objects, and the dictionary entries themselves are
    /// never replaced after construction.
    /// </summary>
    public class LowerCaseKeyboardViewModel : Prism.Mvvm.BindableBase, IKeyboardViewModel
    {
        /// <summary>
        /// Starts false, which matches the layout the constructor builds, where αβγ1 and αβγ2 are
        /// still linked in as neighbors of the surrounding keys.
        /// </summary>
        private bool _isInputFileName = false;
        /// <summary>
        /// Only a true value triggers the relinking below. The relinking runs on every assignment
        /// of true, even when the value is already true, because the result of SetProperty is not
        /// checked.
        /// </summary>
        public bool IsInputFileName
        {
            get => _isInputFileName;
            set
            {
                // SetProperty stores the value and raises PropertyChanged only if the value
                // differs. The test below reads the field, so it sees the new value in either
                // case.
                SetProperty(ref _isInputFileName, value);
                if (_isInputFileName)
                {
                    #region KeyCursorSetting

                    //첫줄
                    Cursors["1"].SetNextKeys(                           Cursors["Right"], Cursors["2"],                   Cursors["Caps"], Cursors["q"]);
                    // The replacement links keep the constructor's argument order. "1" and "2" now
                    // take Caps and z as their third link where they had αβγ1 and αβγ2. In turn,
                    // Caps and z take "1" and "2" as their fourth link, so these keys now pair
                    // directly with the first row.
                    Cursors["2"].SetNextKeys(               Cursors["1"],                           Cursors["3"],           Cursors["z"],    Cursors["w"]);

                    //두번째줄
                    Cursors["Caps"].SetNextKeys(                            Cursors["\\2"],                                 Cursors["z"],   Cursors["q"], Cursors["1"]);

                    //세번째줄
                    Cursors["z"].SetNextKeys(               Cursors["Caps"],                            Cursors["x"],          Cursors["a"],  Cursors["2"]);

                    //네번째줄
                    Cursors["Clear1"].SetNextKeys(                                Cursors["~"],       Cursors["Space1"],       Cursors["\\1"],     Cursors["Done1"]);
                    // Both Clear entries now step forward to Space1 instead of αβγ1. Stepping
                    // forward from the third row therefore runs ~ → Clear1 → Space1 and skips the
                    // αβγ block.
                    Cursors["Clear2"].SetNextKeys(                                Cursors["~"],       Cursors["Space1"],       Cursors["\\2"],     Cursors["Done2"]);
                    // Each Space cell now steps backward to Clear2 instead of αβγ2. Its other
                    // three links are repeated here unchanged from the constructor.
                    Cursors["Space1"].SetNextKeys(       Cursors["Clear2"],        Cursors["Done1"],       Cursors["x"],            Cursors["3"]);
                    Cursors["Space2"].SetNextKeys(       Cursors["Clear2"],        Cursors["Done1"],       Cursors["c"],            Cursors["4"]);
                    Cursors["Space3"].SetNextKeys(       Cursors["Clear2"],        Cursors["Done1"],       Cursors["v"],            Cursors["5"]);
                    Cursors["Space4"].SetNextKeys(       Cursors["Clear2"],        Cursors["Done1"],       Cursors["b"],            Cursors["6"]);
                    Cursors["Space5"].SetNextKeys(       Cursors["Clear2"],        Cursors["Done1"],       Cursors["n"],            Cursors["7"]);
                    Cursors["Space6"].SetNextKeys(       Cursors["Clear2"],        Cursors["Done1"],       Cursors["m"],            Cursors["8"]);
                    Cursors["Space7"].SetNextKeys(       Cursors["Clear2"],        Cursors["Done1"],       Cursors[","],            Cursors["9"]);
                    Cursors["Space8"].SetNextKeys(       Cursors["Clear2"],        Cursors["Done1"],       Cursors["."],            Cursors["0"]);
                    Cursors["Space9"].SetNextKeys(       Cursors["Clear2"],        Cursors["Done1"],       Cursors["/"],            Cursors["-"]);
                    Cursors["Space10"].SetNextKeys(      Cursors["Clear2"],        Cursors["Done1"],      Cursors["~"],             Cursors["="]);
                    #endregion
                }
            }
        }
        /// <summary>
        /// Starting key exposed to callers. It is assigned once, at the end of the constructor, and
        /// is read-only afterwards.
        /// </summary>
        public Cursor DefaultKey { get; }

        /// <summary>
        /// Each id is unique, while the Cursor is built from a label string that several ids may
        /// share. BackSpace, Delete, \, Clear, αβγ and Done appear twice and Space appears ten
        /// times, as separate Cursor objects, so each copy can carry its own neighbors. The
        /// constructor body depends on every id it uses being present here. A misspelled id there
        /// throws KeyNotFoundException, and a repeated id in this initializer throws
        /// ArgumentException on construction.
        /// </summary>
        public Dictionary<String, Cursor> Cursors { get; } = new Dictionary<String, Cursor>()
        {
            { "Left" , new Cursor("Left")},
            { "Right" , new Cursor("Right")},
            { "1", new Cursor("1") },
            { "2", new Cursor("2") },
            { "3", new Cursor("3") },
            { "4", new Cursor("4") },
            { "5", new Cursor("5") },
            { "6", new Cursor("6") },
            { "7", new Cursor("7") },
            { "8", new Cursor("8") },
            { "9", new Cursor("9") },
            { "0", new Cursor("0") },
            { "-", new Cursor("-") },
            { "=", new Cursor("=") },
            { "BackSpace1" , new Cursor("BackSpace")},
            { "BackSpace2" , new Cursor("BackSpace")},
            { "q" , new Cursor("q") },
            { "w" , new Cursor("w") },
            { "e" , new Cursor("e") },
            { "r" , new Cursor("r") },
            { "t" , new Cursor("t") },
            { "y" , new Cursor("y") },
            { "u" , new Cursor("u") },
            { "i" , new Cursor("i") },
            { "o" , new Cursor("o") },
            { "p" , new Cursor("p") },
            { "[" , new Cursor("[") },
            { "]" , new Cursor("]") },
            { "Delete1" , new Cursor("Delete")},
            { "Delete2" , new Cursor("Delete")},
            { "a" , new Cursor("a") },
            { "s" , new Cursor("s") },
            { "d" , new Cursor("d") },
            { "f" , new Cursor("f") },
            { "g" , new Cursor("g") },
            { "h" , new Cursor("h") },
            { "j" , new Cursor("j") },
            { "k" , new Cursor("k") },
            { "l" , new Cursor("l") },
            { ";" , new Cursor(";") },
            { "'" , new Cursor("'") },
            { "\\1" , new Cursor(@"\") },
            { "\\2" , new Cursor(@"\") },
            { "Caps" , new Cursor("Caps") },
            { "z" , new Cursor("z") },
            { "x" , new Cursor("x") },
            { "c" , new Cursor("c") },
            { "v" , new Cursor("v") },
            { "b" , new Cursor("b") },
            { "n" , new Cursor("n") },
            { "m" , new Cursor("m") },
            { "," , new Cursor(",") },
            { "." , new Cursor(".") },
            { "/" , new Cursor("/") },
            { "~" , new Cursor("~") },
            { "Clear1" , new Cursor("Clear") },
            { "Clear2" , new Cursor("Clear") },
            { "αβγ1" , new Cursor("αβγ") },
            { "αβγ2" , new Cursor("αβγ") },
            { "Space1" , new Cursor("Space") },
            { "Space2" , new Cursor("Space") },
            { "Space3" , new Cursor("Space") },
            { "Space4" , new Cursor("Space") },
            { "Space5" , new Cursor("Space") },
            { "Space6" , new Cursor("Space") },
            { "Space7" , new Cursor("Space") },
            { "Space8" , new Cursor("Space") },
            { "Space9" , new Cursor("Space") },
            { "Space10" , new Cursor("Space") },
            { "Done1" , new Cursor("Done")},
            { "Done2" , new Cursor("Done")}
        };

        /// <summary>
        /// Builds the default link graph. In each SetNextKeys call the first two arguments are the
        /// previous and next key in reading order, and the last two link across rows. For example,
        /// "w" gets q and e, then "2" from the first row and "a" from the third. Following the
        /// second argument from Left runs through every row and returns to Left: = → BackSpace1 →
        /// q, ] → Delete1 → a, ' → \1 → Caps, and Done1 → Left.
        /// </summary>
        public LowerCaseKeyboardViewModel()
        {
            #region KeyCursorSetting

            //첫줄
            Cursors["Left"].SetNextKeys(                   Cursors["Done2"], Cursors["Right"], Cursors["Done1"],     Cursors["BackSpace1"]);
            Cursors["Right"].SetNextKeys(        Cursors["Left"],                   Cursors["1"], Cursors["Done2"],    Cursors["BackSpace2"]);
            // Cross-row links from the first row wrap to the last row. "1" links to αβγ1 and "2"
            // to αβγ2, and those two keys link back to "1" and "2" in their fourth position.
            Cursors["1"].SetNextKeys(                            Cursors["Right"], Cursors["2"], Cursors["αβγ1"],                     Cursors["q"]);
            Cursors["2"].SetNextKeys(            Cursors["1"],                   Cursors["3"], Cursors["αβγ2"],                     Cursors["w"]);
            // From "3" through "=", each digit-row key's third link goes to its own Space cell,
            // Space1 through Space10 in order. Each Space cell links back in its fourth position,
            // so "5" and Space3 point at each other.
            Cursors["3"].SetNextKeys(            Cursors["2"],                   Cursors["4"], Cursors["Space1"],                   Cursors["e"]);
            Cursors["4"].SetNextKeys(            Cursors["3"],                   Cursors["5"], Cursors["Space2"],                   Cursors["r"]);
            Cursors["5"].SetNextKeys(            Cursors["4"],                   Cursors["6"], Cursors["Space3"],                   Cursors["t"]);
            Cursors["6"].SetNextKeys(            Cursors["5"],                   Cursors["7"], Cursors["Space4"],                   Cursors["y"]);
            Cursors["7"].SetNextKeys(            Cursors["6"],                   Cursors["8"], Cursors["Space5"],                   Cursors["u"]);
            Cursors["8"].SetNextKeys(            Cursors["7"],                   Cursors["9"], Cursors["Space6"],                   Cursors["i"]);
            Cursors["9"].SetNextKeys(            Cursors["8"],                   Cursors["0"], Cursors["Space7"],                   Cursors["o"]);
            Cursors["0"].SetNextKeys(            Cursors["9"],                   Cursors["-"], Cursors["Space8"],                   Cursors["p"]);
            Cursors["-"].SetNextKeys(            Cursors["0"],                   Cursors["="], Cursors["Space9"],                   Cursors["["]);
            // The last key of the first row steps forward to BackSpace1, which in turn steps
            // forward to "q". This carries reading order into the second row.
            Cursors["="].SetNextKeys(            Cursors["-"],    Cursors["BackSpace1"],Cursors["Space10"],                         Cursors["]"]);
            // The two BackSpace entries differ only in their cross-row links: one pairs with Left
            // and Delete1, the other with Right and Delete2. Each column therefore has its own
            // path through the shared label.
            Cursors["BackSpace1"].SetNextKeys(   Cursors["="],               Cursors["q"],       Cursors["Left"],                    Cursors["Delete1"]);
            Cursors["BackSpace2"].SetNextKeys(   Cursors["="],               Cursors["q"],      Cursors["Right"],                    Cursors["Delete2"]);
            //두번째줄
            Cursors["q"].SetNextKeys(    Cursors["BackSpace2"],               Cursors["w"],                          Cursors["1"],      Cursors["Caps"]);
            Cursors["w"].SetNextKeys(                Cursors["q"],               Cursors["e"],                          Cursors["2"],         Cursors["a"]);
            Cursors["e"].SetNextKeys(                Cursors["w"],               Cursors["r"],                          Cursors["3"],         Cursors["s"]);
            Cursors["r"].SetNextKeys(                Cursors["e"],               Cursors["t"],                          Cursors["4"],         Cursors["d"]);
            Cursors["t"].SetNextKeys(                Cursors["r"],               Cursors["y"],                          Cursors["5"],         Cursors["f"]);
            Cursors["y"].SetNextKeys(                Cursors["t"],               Cursors["u"],                          Cursors["6"],         Cursors["g"]);
            Cursors["u"].SetNextKeys(                Cursors["y"],               Cursors["i"],                          Cursors["7"],         Cursors["h"]);
            Cursors["i"].SetNextKeys(                Cursors["u"],               Cursors["o"],                          Cursors["8"],         Cursors["j"]);
            Cursors["o"].SetNextKeys(                Cursors["i"],               Cursors["p"],                          Cursors["9"],         Cursors["k"]);
            Cursors["p"].SetNextKeys(                Cursors["o"],               Cursors["["],                          Cursors["0"],         Cursors["l"]);
            Cursors["["].SetNextKeys(                Cursors["p"],               Cursors["]"],                          Cursors["-"],         Cursors[";"]);
            Cursors["]"].SetNextKeys(                Cursors["["],            Cursors["Delete1"],                          Cursors["="],        Cursors["'"]);
            Cursors["Delete1"].SetNextKeys(          Cursors["]"],                Cursors["a"],                Cursors["BackSpace1"],        Cursors["\\1"]);
            // Like the BackSpace pair, the Delete entries share previous and next keys and differ
            // only in their cross-row partners. Each is paired with the same-numbered BackSpace
            // and backslash entry.
            Cursors["Delete2"].SetNextKeys(          Cursors["]"],                Cursors["a"],               Cursors["BackSpace2"],         Cursors["\\2"]);

            //세번째줄
            Cursors["a"].SetNextKeys(        Cursors["Delete2"],                   Cursors["s"],                           Cursors["w"],    Cursors["z"]);
            Cursors["s"].SetNextKeys(                 Cursors["a"],                   Cursors["d"],                           Cursors["e"],    Cursors["x"]);
            Cursors["d"].SetNextKeys(                 Cursors["s"],                   Cursors["f"],                           Cursors["r"],    Cursors["c"]);
            Cursors["f"].SetNextKeys(                 Cursors["d"],                   Cursors["g"],                           Cursors["t"],    Cursors["v"]);
            Cursors["g"].SetNextKeys(                 Cursors["f"],                   Cursors["h"],                           Cursors["y"],    Cursors["b"]);
            Cursors["h"].SetNextKeys(                 Cursors["g"],                   Cursors["j"],                           Cursors["u"],    Cursors["n"]);
            Cursors["j"].SetNextKeys(                 Cursors["h"],                   Cursors["k"],                           Cursors["i"],    Cursors["m"]);
            Cursors["k"].SetNextKeys(                 Cursors["j"],                   Cursors["l"],                           Cursors["o"],    Cursors[","]);
            Cursors["l"].SetNextKeys(                 Cursors["k"],                Cursors[";"],                              Cursors["p"],    Cursors["."]);
            Cursors[";"].SetNextKeys(                 Cursors["l"],                   Cursors["'"],                           Cursors["["],    Cursors["/"]);
            Cursors["'"].SetNextKeys(                 Cursors[";"],                 Cursors["\\1"],                           Cursors["]"],    Cursors["~"]);
            Cursors["\\1"].SetNextKeys(              Cursors["'"],                Cursors["Caps"],                    Cursors["Delete1"],    Cursors["Clear1"]);
            // Both backslash entries step forward to Caps, continuing the reading order into the
            // fourth row. Across rows each is paired with its same-numbered Delete and Clear
            // entry.
            Cursors["\\2"].SetNextKeys(              Cursors["'"],                Cursors["Caps"],                    Cursors["Delete2"],    Cursors["Clear2"]);
            //네번째줄
            Cursors["Caps"].SetNextKeys(              Cursors["\\2"],                   Cursors["z"],                              Cursors["q"],    Cursors["αβγ1"]);
            // "z" links across to αβγ2, and Caps links to αβγ1. Together they give the two αβγ
            // copies their partners in the letter rows.
            Cursors["z"].SetNextKeys(                    Cursors["Caps"],                   Cursors["x"],                              Cursors["a"],    Cursors["αβγ2"]);
            // From "x" through "~", each key's fourth link goes to the Space cell in its column.
            // Each Space cell is therefore reachable from both neighboring rows; Space3, for
            // example, pairs with "5" above and "v" below.
            Cursors["x"].SetNextKeys(                       Cursors["z"],                   Cursors["c"],                              Cursors["s"],           Cursors["Space1"]);
            Cursors["c"].SetNextKeys(                       Cursors["x"],                   Cursors["v"],                              Cursors["d"],           Cursors["Space2"]);
            Cursors["v"].SetNextKeys(                       Cursors["c"],                   Cursors["b"],                              Cursors["f"],           Cursors["Space3"]);
            Cursors["b"].SetNextKeys(                       Cursors["v"],                   Cursors["n"],                              Cursors["g"],           Cursors["Space4"]);
            Cursors["n"].SetNextKeys(                       Cursors["b"],                   Cursors["m"],                              Cursors["h"],           Cursors["Space5"]);
            Cursors["m"].SetNextKeys(                       Cursors["n"],                   Cursors[","],                              Cursors["j"],           Cursors["Space6"]);
            Cursors[","].SetNextKeys(                       Cursors["m"],                   Cursors["."],                              Cursors["k"],           Cursors["Space7"]);
            Cursors["."].SetNextKeys(                       Cursors[","],                   Cursors["/"],                              Cursors["l"],           Cursors["Space8"]);
            Cursors["/"].SetNextKeys(                       Cursors["."],                   Cursors["~"],                              Cursors[";"],           Cursors["Space9"]);
            Cursors["~"].SetNextKeys(                       Cursors["/"],               Cursors["Clear1"],                              Cursors["'"],          Cursors["Space10"]);
            // Forward order through the last row runs ~ → Clear1 → αβγ1 → Space1 → Done1 → Left.
            // The second copies of Clear, αβγ and Space enter that same chain.
            Cursors["Clear1"].SetNextKeys(                     Cursors["~"],                  Cursors["αβγ1"],                          Cursors["\\1"],            Cursors["Done1"]);
            Cursors["Clear2"].SetNextKeys(                     Cursors["~"],                  Cursors["αβγ1"],                          Cursors["\\2"],            Cursors["Done2"]);
            // The αβγ pair closes the vertical wrap opened by "1" and "2". Both αβγ entries step
            // backward to Clear2 and forward to Space1.
            Cursors["αβγ1"].SetNextKeys(              Cursors["Clear2"],                 Cursors["Space1"],                              Cursors["Caps"],           Cursors["1"]);
            Cursors["αβγ2"].SetNextKeys(              Cursors["Clear2"],                 Cursors["Space1"],                                 Cursors["z"],           Cursors["2"]);
            // All ten Space cells share the same previous and next keys, αβγ2 and Done1. Moving
            // along the row from any of them therefore leaves the Space block in one step; only
            // their cross-row links differ.
            Cursors["Space1"].SetNextKeys(     Cursors["αβγ2"],                  Cursors["Done1"],                               Cursors["x"],           Cursors["3"]);
            Cursors["Space2"].SetNextKeys(     Cursors["αβγ2"],                  Cursors["Done1"],                               Cursors["c"],           Cursors["4"]);
            Cursors["Space3"].SetNextKeys(     Cursors["αβγ2"],                  Cursors["Done1"],                               Cursors["v"],           Cursors["5"]);
            Cursors["Space4"].SetNextKeys(     Cursors["αβγ2"],                  Cursors["Done1"],                               Cursors["b"],           Cursors["6"]);
            Cursors["Space5"].SetNextKeys(     Cursors["αβγ2"],                  Cursors["Done1"],                               Cursors["n"],           Cursors["7"]);
            Cursors["Space6"].SetNextKeys(     Cursors["αβγ2"],                  Cursors["Done1"],                               Cursors["m"],           Cursors["8"]);
            Cursors["Space7"].SetNextKeys(     Cursors["αβγ2"],                  Cursors["Done1"],                               Cursors[","],           Cursors["9"]);
            Cursors["Space8"].SetNextKeys(     Cursors["αβγ2"],                  Cursors["Done1"],                               Cursors["."],           Cursors["0"]);
            Cursors["Space9"].SetNextKeys(     Cursors["αβγ2"],                  Cursors["Done1"],                               Cursors["/"],           Cursors["-"]);
            Cursors["Space10"].SetNextKeys(    Cursors["αβγ2"],                  Cursors["Done1"],                              Cursors["~"],           Cursors["="]);
            // Both Done entries step forward to Left, closing the loop that Left opens by stepping
            // back to Done2.
            Cursors["Done1"].SetNextKeys(        Cursors["Space10"],                           Cursors["Left"],                    Cursors["Clear1"],                  Cursors["Left"]);
            Cursors["Done2"].SetNextKeys(        Cursors["Space10"],                           Cursors["Left"],                    Cursors["Clear2"],              Cursors["Right"]);

            #endregion
            // Assigned only after every link has been set, so the starting key already has all
            // four neighbors when a caller first reads it.
            DefaultKey = Cursors["1"];
        }

        /// <summary>
        /// Raised only by calling RaiseDoneButtonLeftMouseUp; nothing in this class calls that
        /// method itself.
        /// </summary>
        public event EventHandler<EventArgs> DoneButtonLeftMouseUp;
        /// <summary>
        /// Raised only by calling RaiseDoneButtonTouchUp, which gives touch input a separate
        /// notification from mouse input.
        /// </summary>
        public event EventHandler<EventArgs> DoneButtonTouchUp;
        /// <summary>
        /// Passes the caller's sender and arguments through unchanged. With no subscribers, the
        /// null-conditional call does nothing instead of throwing.
        /// </summary>
        public void RaiseDoneButtonLeftMouseUp(object sender, EventArgs e) => DoneButtonLeftMouseUp?.Invoke(sender, e);
        /// <summary>
        /// Same forwarding as the mouse variant, for the touch event; with no subscribers it also
        /// does nothing.
        /// </summary>
        public void RaiseDoneButtonTouchUp(object sender, EventArgs e) => DoneButtonTouchUp?.Invoke(sender, e);
    }
}
