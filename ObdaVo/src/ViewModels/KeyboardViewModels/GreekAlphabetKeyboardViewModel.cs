/*
 * Describes one on-screen keyboard layout as a graph of Cursor objects that a selection highlight
 * moves across. The field initializer fills the Cursors dictionary before the constructor body
 * runs, so the constructor can look up every Cursor and link each one to four neighbours through
 * SetNextKeys. Keys that span several grid cells get one entry per cell, all carrying the same key
 * text. SoftwareKeyboardViewModel creates this class for the Greek layout, walks its links, and
 * forwards the two done-button events it raises.
 */
using System;
using System.Collections.Generic;
using ObdaVo.Core.Interfaces;
using ObdaVo.Models;
using Prism.Mvvm;

namespace ObdaVo.ViewModels.KeyboardViewModels
{
    public class GreekAlphabetKeyboardViewModel : BindableBase, IKeyboardViewModel
    {
        private bool _isInputFileName;

        /// <summary>
        /// SoftwareKeyboardViewModel sets this whenever its own IsInputFileName changes and
        /// whenever it creates this layout, so views bound here see the same flag.
        /// </summary>
        public bool IsInputFileName
        {
            get { return _isInputFileName; }
            set { SetProperty(ref _isInputFileName, value); }

        }

        /// <summary>
        /// Assigned once, at the end of the constructor, after every link exists.
        /// </summary>
        public Cursor DefaultKey { get; }

        /// <summary>
        /// Dictionary keys name grid cells, while each Cursor's own text names the key. BackSpace,
        /// Delete, Clear, Space and Done therefore appear several times under numbered dictionary
        /// keys with identical key text. A lookup by key text, as SetCurrentKey does, finds
        /// whichever duplicate the dictionary enumerates first.
        /// </summary>
        public Dictionary<string, Cursor> Cursors { get; } = new Dictionary<string, Cursor>()
        {
            {"Left", new Cursor("Left")},{"Right", new Cursor("Right")},
            {"1", new Cursor("1")},{"2", new Cursor("2")},{"3", new Cursor("3")},{"4", new Cursor("4")},{"5", new Cursor("5")},
            {"6", new Cursor("6") },{"7", new Cursor("7")},{"8", new Cursor("8")},{"9", new Cursor("9") },{"0", new Cursor("0")},
            {"BackSpace1", new Cursor("BackSpace")},{"BackSpace2", new Cursor("BackSpace")},
            {"α", new Cursor("α")},{"β", new Cursor("β")},{"γ", new Cursor("γ")},{"δ", new Cursor("δ")},{"ε", new Cursor("ε")},
            {"ζ", new Cursor("ζ")},{"η", new Cursor("η")},{"θ", new Cursor("θ")},{"ι", new Cursor("ι")},
            {"Delete1", new Cursor("Delete")},{"Delete2", new Cursor("Delete")},
            {"Κ", new Cursor("Κ")},{"λ", new Cursor("λ")},{"μ", new Cursor("μ")},{"ν", new Cursor("ν")},{"ξ", new Cursor("ξ")},
            {"ο", new Cursor("ο")},{"π", new Cursor("π")},{"ρ", new Cursor("ρ")},{"σ", new Cursor("σ")},{"ABC", new Cursor("ABC")},
            {"τ", new Cursor("τ")},{"υ", new Cursor("υ")},{"φ", new Cursor("φ")},{"χ", new Cursor("χ")},
            {"Ψ", new Cursor("Ψ")},{"ω", new Cursor("ω")},{"Δ", new Cursor("Δ")},{"Σ", new Cursor("Σ")},{"Ω", new Cursor("Ω") },
            {"Clear1", new Cursor("Clear")},{"Clear2", new Cursor("Clear")},{"abc", new Cursor("abc")},
            {"Space1", new Cursor("Space")},{"Space2", new Cursor("Space")},{"Space3", new Cursor("Space")},{"Space4", new Cursor("Space")},{"Space5", new Cursor("Space")},
            {"Space6", new Cursor("Space")},{"Space7", new Cursor("Space")},{"Space8", new Cursor("Space")},{"Space9", new Cursor("Space")},
            {"Done1", new Cursor("Done")},{"Done2", new Cursor("Done")},
            
        };

        /// <summary>
        /// In the digit and letter rows, the first argument is the key before it in the row and the
        /// second is the key after it. Rows chain into each other this way: 0 leads to BackSpace1,
        /// ι to Delete1, σ to ABC, Ω to Clear1, and the chain returns to Left through Done.
        /// </summary>
        public GreekAlphabetKeyboardViewModel()
        {
            // Left
            // 左
            Cursors["Left"].SetNextKeys(Cursors["Done2"], Cursors["Right"], Cursors["Done1"], Cursors["BackSpace1"]);
            // Left and Right name different BackSpace cells as their fourth argument. Each
            // BackSpace cell's third argument points back to the one that named it, so moving
            // there and back returns to the starting key.
            Cursors["Right"].SetNextKeys(Cursors["Left"], Cursors["1"], Cursors["Done2"], Cursors["BackSpace2"]);

            // 1 2 3 4 5 6 7 8 9 0
            Cursors["1"].SetNextKeys(Cursors["Right"], Cursors["2"], Cursors["abc"], Cursors["ABC"]);
            // Digits 2 to 0 take a distinct Space cell (Space1 to Space9) as third argument and
            // the α-row letter as fourth. Each Space cell names that same digit as its fourth
            // argument, so the column links agree in both directions.
            Cursors["2"].SetNextKeys(Cursors["1"], Cursors["3"], Cursors["Space1"], Cursors["α"]);
            Cursors["3"].SetNextKeys(Cursors["2"], Cursors["4"], Cursors["Space2"], Cursors["β"]);
            Cursors["4"].SetNextKeys(Cursors["3"], Cursors["5"], Cursors["Space3"], Cursors["γ"]);
            Cursors["5"].SetNextKeys(Cursors["4"], Cursors["6"], Cursors["Space4"], Cursors["δ"]);
            Cursors["6"].SetNextKeys(Cursors["5"], Cursors["7"], Cursors["Space5"], Cursors["ε"]);
            Cursors["7"].SetNextKeys(Cursors["6"], Cursors["8"], Cursors["Space6"], Cursors["ζ"]);
            Cursors["8"].SetNextKeys(Cursors["7"], Cursors["9"], Cursors["Space7"], Cursors["η"]);
            Cursors["9"].SetNextKeys(Cursors["8"], Cursors["0"], Cursors["Space8"], Cursors["θ"]);
            Cursors["0"].SetNextKeys(Cursors["9"], Cursors["BackSpace1"], Cursors["Space9"], Cursors["ι"]);

            // BackSpace
            Cursors["BackSpace1"].SetNextKeys(Cursors["0"], Cursors["α"], Cursors["Left"], Cursors["Delete1"]);
            Cursors["BackSpace2"].SetNextKeys(Cursors["0"], Cursors["α"], Cursors["Right"], Cursors["Delete2"]);

            // α β γ δ ε ζ η θ ι
            Cursors["α"].SetNextKeys(Cursors["BackSpace2"], Cursors["β"], Cursors["2"],Cursors["Κ"]);
            Cursors["β"].SetNextKeys(Cursors["α"], Cursors["γ"], Cursors["3"],Cursors["λ"]);
            Cursors["γ"].SetNextKeys(Cursors["β"], Cursors["δ"], Cursors["4"],Cursors["μ"]);
            Cursors["δ"].SetNextKeys(Cursors["γ"], Cursors["ε"], Cursors["5"],Cursors["ν"]);
            Cursors["ε"].SetNextKeys(Cursors["δ"], Cursors["ζ"], Cursors["6"],Cursors["ξ"]);
            Cursors["ζ"].SetNextKeys(Cursors["ε"], Cursors["η"], Cursors["7"],Cursors["ο"]);
            Cursors["η"].SetNextKeys(Cursors["ζ"], Cursors["θ"], Cursors["8"],Cursors["π"]);
            Cursors["θ"].SetNextKeys(Cursors["η"], Cursors["ι"], Cursors["9"],Cursors["ρ"]);
            // ι continues into Delete1, while Κ's first argument reaches back to Delete2. Which
            // Delete cell the highlight lands on depends on the direction it came from.
            Cursors["ι"].SetNextKeys(Cursors["θ"], Cursors["Delete1"], Cursors["0"],Cursors["σ"]);

            // Delete
            Cursors["Delete1"].SetNextKeys(Cursors["ι"], Cursors["Κ"], Cursors["BackSpace1"],Cursors["Clear1"]);
            // Both Delete cells share ι and Κ as row neighbours and differ only in the
            // same-numbered BackSpace and Clear cells they link to.
            Cursors["Delete2"].SetNextKeys(Cursors["ι"], Cursors["Κ"], Cursors["BackSpace2"],Cursors["Clear2"]);

            // Κ λ μ ν ξ ο π ρ σ
            Cursors["Κ"].SetNextKeys(Cursors["Delete2"], Cursors["λ"], Cursors["α"],Cursors["τ"]);
            Cursors["λ"].SetNextKeys(Cursors["Κ"], Cursors["μ"], Cursors["β"],Cursors["υ"]);
            Cursors["μ"].SetNextKeys(Cursors["λ"], Cursors["ν"], Cursors["γ"],Cursors["φ"]);
            Cursors["ν"].SetNextKeys(Cursors["μ"], Cursors["ξ"], Cursors["δ"],Cursors["χ"]);
            Cursors["ξ"].SetNextKeys(Cursors["ν"], Cursors["ο"], Cursors["ε"],Cursors["Ψ"]);
            Cursors["ο"].SetNextKeys(Cursors["ξ"], Cursors["π"], Cursors["ζ"],Cursors["ω"]);
            Cursors["π"].SetNextKeys(Cursors["ο"], Cursors["ρ"], Cursors["η"],Cursors["Δ"]);
            Cursors["ρ"].SetNextKeys(Cursors["π"], Cursors["σ"], Cursors["θ"],Cursors["Σ"]);
            Cursors["σ"].SetNextKeys(Cursors["ρ"], Cursors["ABC"], Cursors["ι"],Cursors["Ω"]);

            // ABC
            Cursors["ABC"].SetNextKeys(Cursors["σ"], Cursors["τ"], Cursors["1"], Cursors["abc"]);

            // τ υ φ χ Ψ ω Δ Σ Ω
            Cursors["τ"].SetNextKeys(Cursors["ABC"], Cursors["υ"], Cursors["Κ"],Cursors["Space1"]);
            // Each key of the τ row names the Κ-row letter above it as third argument and a Space
            // cell as fourth. That Space cell names the same letter as its third argument.
            Cursors["υ"].SetNextKeys(Cursors["τ"], Cursors["φ"], Cursors["λ"],Cursors["Space2"]);
            Cursors["φ"].SetNextKeys(Cursors["υ"], Cursors["χ"], Cursors["μ"],Cursors["Space3"]);
            Cursors["χ"].SetNextKeys(Cursors["φ"], Cursors["Ψ"], Cursors["ν"],Cursors["Space4"]);
            Cursors["Ψ"].SetNextKeys(Cursors["χ"], Cursors["ω"], Cursors["ξ"],Cursors["Space5"]);
            Cursors["ω"].SetNextKeys(Cursors["Ψ"], Cursors["Δ"], Cursors["ο"],Cursors["Space6"]);
            Cursors["Δ"].SetNextKeys(Cursors["ω"], Cursors["Σ"], Cursors["π"],Cursors["Space7"]);
            Cursors["Σ"].SetNextKeys(Cursors["Δ"], Cursors["Ω"], Cursors["ρ"],Cursors["Space8"]);
            Cursors["Ω"].SetNextKeys(Cursors["Σ"], Cursors["Clear1"], Cursors["σ"],Cursors["Space9"]);

            // Clear
            Cursors["Clear1"].SetNextKeys(Cursors["Ω"], Cursors["abc"], Cursors["Delete1"], Cursors["Done1"]);
            Cursors["Clear2"].SetNextKeys(Cursors["Ω"], Cursors["abc"], Cursors["Delete2"], Cursors["Done2"]);


            // abc
            Cursors["abc"].SetNextKeys(Cursors["Clear2"], Cursors["Space1"], Cursors["ABC"], Cursors["1"]);

            // Space
            Cursors["Space1"].SetNextKeys(Cursors["abc"], Cursors["Done1"], Cursors["τ"], Cursors["2"]);
            // Every Space cell has abc as its first argument and Done1 as its second, so leaving
            // the space bar sideways reaches the same keys from any of its nine cells.
            Cursors["Space2"].SetNextKeys(Cursors["abc"], Cursors["Done1"], Cursors["υ"], Cursors["3"]);
            Cursors["Space3"].SetNextKeys(Cursors["abc"], Cursors["Done1"], Cursors["φ"], Cursors["4"]);
            Cursors["Space4"].SetNextKeys(Cursors["abc"], Cursors["Done1"], Cursors["χ"], Cursors["5"]);
            Cursors["Space5"].SetNextKeys(Cursors["abc"], Cursors["Done1"], Cursors["Ψ"], Cursors["6"]);
            Cursors["Space6"].SetNextKeys(Cursors["abc"], Cursors["Done1"], Cursors["ω"], Cursors["7"]);
            Cursors["Space7"].SetNextKeys(Cursors["abc"], Cursors["Done1"], Cursors["Δ"], Cursors["8"]);
            Cursors["Space8"].SetNextKeys(Cursors["abc"], Cursors["Done1"], Cursors["Σ"], Cursors["9"]);
            Cursors["Space9"].SetNextKeys(Cursors["abc"], Cursors["Done1"], Cursors["Ω"], Cursors["0"]);

            // Done
            Cursors["Done1"].SetNextKeys(Cursors["Space9"], Cursors["Left"], Cursors["Clear1"], Cursors["Left"]);
            // Done2 is reached from Left's first argument and Right's third; its fourth argument
            // leads to Right, while Done1's leads to Left.
            Cursors["Done2"].SetNextKeys(Cursors["Space9"], Cursors["Left"], Cursors["Clear2"], Cursors["Right"]);

            // SoftwareKeyboardViewModel places the highlight here at startup and whenever
            // ChangeKeyboard switches layouts.
            DefaultKey = Cursors["1"];
        }

        /// <summary>
        /// SoftwareKeyboardViewModel subscribes on the instance it creates, unsubscribes when
        /// replacing it, and re-raises these through its own same-named events.
        /// </summary>
        public event EventHandler<EventArgs> DoneButtonLeftMouseUp;

        public event EventHandler<EventArgs> DoneButtonTouchUp;

        /// <summary>
        /// Sender and arguments pass through unchanged; with no subscriber nothing happens.
        /// </summary>
        public void RaiseDoneButtonLeftMouseUp(object sender, EventArgs e)
        {
            DoneButtonLeftMouseUp?.Invoke(sender, e);
        }

        public void RaiseDoneButtonTouchUp(object sender, EventArgs e)
        {
            DoneButtonTouchUp?.Invoke(sender, e);
        }
    }
}
