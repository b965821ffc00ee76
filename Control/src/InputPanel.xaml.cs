/*
 * Implements a WPF on-screen numeric keypad that edits the text property Input through its button
 * handlers and reports results through two bubbling routed events. The digit, decimal-point, sign
 * and backspace handlers rewrite Input one key at a time, and every write through the Input
 * wrapper raises InputUpdated with the new text. The increment and decrement handlers parse Input
 * and add or subtract Step, or one unit of the last decimal place. They then adjust the result
 * with ConvertStepValue, clamp it to one bound and write it back formatted to DecimalPoint places.
 * Enter parses Input, clamps it to MinValue and MaxValue, raises EnterClick with the number and
 * empties Input, while IsNotSetValueYet marks a value that the next key press replaces rather than
 * extends.
 */
using Control.Controls.Events.EventArgs;
using Control.Controls.Events.EventHandler;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Control.Controls
{
    public partial class InputPanel : UserControl
    {
        public InputPanel()
        {
            // Loads the XAML-defined layout of the control.
            InitializeComponent();
        }

        #region field
        /// <summary>
        /// Registered once for the type; EnterClick carries the clamped numeric value, and because
        /// it bubbles, an ancestor element can handle it for any panel inside it.
        /// </summary>
        public static readonly RoutedEvent EnterClickEvent =
            EventManager.RegisterRoutedEvent( "EnterClick",
                                               RoutingStrategy.Bubble,
                                               typeof( EnterClickRoutedEventHandler ),
                                               typeof( InputPanel ) );

        /// <summary>
        /// Wrapper so handlers can be attached with ordinary event syntax; they are stored in the
        /// element's routed handler table, not in a delegate field.
        /// </summary>
        public event EnterClickRoutedEventHandler EnterClick
        {
            add
            {
                AddHandler(
                InputPanel.EnterClickEvent, value );
            }
            remove
            {
                RemoveHandler(
                InputPanel.EnterClickEvent, value );
            }
        }

        /// <summary>
        /// Raised from the Input setter with the new text, including the empty string written after
        /// Enter.
        /// </summary>
        public static readonly RoutedEvent InputUpdatedEvent =
            EventManager.RegisterRoutedEvent( "InputUpdated",
                                               RoutingStrategy.Bubble,
                                               typeof( InputUpdatedRoutedEventHandler ),
                                               typeof( InputPanel ) );

        public event InputUpdatedRoutedEventHandler InputUpdated
        {
            add
            {
                AddHandler(
                InputPanel.InputUpdatedEvent, value );
            }
            remove
            {
                RemoveHandler(
                InputPanel.InputUpdatedEvent, value );
            }
        }



        /// <summary>
        /// Upper bound applied by Enter and by increment; null means no upper limit.
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register( "MaxValue",
                                         typeof( double? ),
                                         typeof( InputPanel ),
                                         new FrameworkPropertyMetadata( null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault ) );

        /// <summary>
        /// 入力最大値
        /// </summary>
        public double? MaxValue
        {
            get
            {
                return (double?)this.GetValue( MaxValueProperty );
            }
            set
            {
                this.SetValue( MaxValueProperty, value );
            }
        }

        /// <summary>
		/// 入力デフォルト値
		/// </summary>

		public static readonly DependencyProperty DefaultValueProperty =
            DependencyProperty.Register( "DefaultValue",
                                         typeof( double? ),
                                         typeof( InputPanel ),
                                         new FrameworkPropertyMetadata( null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault ) );

        /// <summary>
        /// Read only when increment or decrement finds Input unparseable, such as empty or "-"; the
        /// value is then formatted to DecimalPoint places and becomes Input.
        /// </summary>
        public double? DefaultValue
        {
            get
            {
                return (double?)this.GetValue( DefaultValueProperty );
            }
            set
            {
                this.SetValue( DefaultValueProperty, value );
            }
        }

        /// <summary>
        /// Defaults to true and, unlike the other properties here, does not bind two-way by
        /// default; when false, the decimal-point key only ends the pending state.
        /// </summary>
        public static readonly DependencyProperty UseDecimalPointProperty =
            DependencyProperty.Register( "UseDecimalPoint",
                                         typeof( bool ),
                                         typeof( InputPanel ),
                                         new FrameworkPropertyMetadata( true ) );

		/// <summary>
		/// 小数点入力可否
		/// </summary>
		public bool UseDecimalPoint
        {
            get
            {
                return (bool)this.GetValue( UseDecimalPointProperty );
            }
            set
            {
                this.SetValue( UseDecimalPointProperty, value );
            }
        }

        /// <summary>
        /// Decimal places used for rounding and formatting in increment and decrement, and the
        /// exponent of the default unit; it must stay within 0 to 15, the range Math.Round accepts.
        /// </summary>
        public static readonly DependencyProperty DecimalPointProperty =
            DependencyProperty.Register( "DecimalPoint",
                                         typeof( int ),
                                         typeof( InputPanel ),
                                         new FrameworkPropertyMetadata( 0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault ) );

		/// <summary>
		/// 入力可能少数点の数
		/// </summary>
		public int DecimalPoint
        {
            get
            {
                return (int)this.GetValue( DecimalPointProperty );
            }
            set
            {
                this.SetValue( DecimalPointProperty, value );
            }
        }

     
        /// <summary>
        /// Lower bound applied by Enter and by decrement; null means no lower limit.
        /// </summary>
        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register( "MinValue",
                                         typeof( double? ),
                                         typeof( InputPanel ),
                                         new FrameworkPropertyMetadata( null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault ) );

        /// <summary>
        /// 入力最小値
        /// </summary>
        public double? MinValue
        {
            get
            {
                return (double?)this.GetValue( MinValueProperty );
            }
            set
            {
                this.SetValue( MinValueProperty, value );
            }
        }

        /// <summary>
        /// Amount added or subtracted per increment or decrement; when null, one unit of the last
        /// decimal place is used instead.
        /// </summary>
        public static readonly DependencyProperty StepProperty =
            DependencyProperty.Register( "Step",
                                         typeof( double? ),
                                         typeof( InputPanel ),
                                         new FrameworkPropertyMetadata( null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault ) );

        /// <summary>
        /// 加算、減算（増分）値
        /// </summary>
        public double? Step
        {
            get
            {
                return (double?)this.GetValue( StepProperty );
            }
            set
            {
                this.SetValue( StepProperty, value );
            }
        }


         /// <summary>
         /// Text being edited; the handlers must tolerate null, empty, a lone "-" or a partial
         /// number such as "0.".
         /// </summary>
         public static readonly DependencyProperty InputProperty =
            DependencyProperty.Register( "Input",
                                         typeof( string ),
                                         typeof( InputPanel ),
                                         new FrameworkPropertyMetadata( null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault ) );

        /// <summary>
        /// 入力値
        /// </summary>
        public string Input
        {
            get
            {
                return (string)this.GetValue( InputProperty );
            }
            // The event is raised even when the value is unchanged, and only when this wrapper
            // runs; a binding or a direct SetValue call updates the property without passing
            // through here.
            set
            {
                this.SetValue( InputProperty, value );

                InputUpdatedRoutedEventArgs args = new InputUpdatedRoutedEventArgs( InputUpdatedEvent, this );
                args.Input = value;
                RaiseEvent( args );
            }
        }


		/// <summary>
		/// When true, Input holds a value shown for reference; the next digit, decimal-point, sign
		/// or backspace key discards it via EndNotSetValueYet, while increment and decrement keep
		/// it as their starting number.
		/// </summary>
		public static readonly DependencyProperty IsNotSetValueYetProperty =
			DependencyProperty.Register( "IsNotSetValueYet",
										 typeof( bool ),
										 typeof( InputPanel ),
										 new FrameworkPropertyMetadata( false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault ) );

		 /// <summary>
		  /// 数値入力未決定
		  /// </summary>
		public bool IsNotSetValueYet
		{
			get
			{
				return (bool)this.GetValue( IsNotSetValueYetProperty );
			}
			set
			{
				this.SetValue( IsNotSetValueYetProperty, value );
			}
		}
		#endregion

		/// <summary>
		/// 数値ボタン押下処理
		/// </summary>
		private void NumberButton_Click( object sender, RoutedEventArgs e )
        {
            // The sender must be a Button because the digit is read from its Content.
            if( !( sender is Button ) ) {
                return;
            }

            EndNotSetValueYet();

            // enterValue stays 0 for empty and "-" input, so those cases fall through to the
            // append at the end.
            double enterValue = 0;
            if( Input == null ) {
                Input = string.Empty;
            }

            // Text that does not parse blocks further digits rather than being overwritten.
            if( Input != string.Empty && Input != "-" ) {
                if( !double.TryParse( Input, out enterValue ) ) {
                    return;
                }
            }

            double digitValue;
            // The button's Content must parse as a number; its numeric value is what gets
            // appended.
            if( !double.TryParse( ( (Button)sender ).Content.ToString(), out digitValue ) ) {
                return;
            }

            // Avoids leading zeros: with Input "0", a 0 key is ignored and any other digit
            // replaces it, so "0" then 5 gives "5"; "0." also parses as 0 but is not "0", so 5
            // appends to give "0.5".
            if( enterValue == 0 ) {
                if( Input == "0" ) {
                    if( digitValue == 0 ) {
                        return;
                    } else {
                        Input = digitValue.ToString();
                        return;
                    }
                }
            }

            // With Input "-", this gives "-5".
            Input += digitValue;
        }

        /// <summary>
        /// 小数点ボタン押下処理
        /// </summary>
        private void DecimalPointButton_Click( object sender, RoutedEventArgs e )
        {
            if( !( sender is Button ) ) {
                return;
            }

			// The pending state ends before the UseDecimalPoint check, so even a disabled decimal
			// key clears a pending value.
			EndNotSetValueYet();

			if( this.UseDecimalPoint == false ) {
				return;
			}

			if( string.IsNullOrWhiteSpace( Input ) ) {
				// 空だったら、0.を追加
				Input = "0.";
				return;
			}

			double enterValue;
            // A lone "-" fails to parse, so no point is added after it.
            if( !double.TryParse( Input, out enterValue ) ) {
                return;
            }

            // Keeps at most one decimal point.
            if( Input.Contains( "." ) ) {
                return;
            }

            Input += ".";
        }

		/// <summary>
		/// 未入力終了
		/// </summary>
		private void EndNotSetValueYet()
		{
			// Input is emptied, raising InputUpdated, before the flag drops; with the flag false
			// this does nothing.
			if( this.IsNotSetValueYet ) {
				this.Input = "";
				this.IsNotSetValueYet = false;
			}
		}

		/// <summary>
		/// 正負符合ボタン押下処理
		/// </summary>
		private void NegativeSignButton_Click( object sender, RoutedEventArgs e )
        {
            if( !( sender is Button ) ) {
                return;
            }

            EndNotSetValueYet();

            if( string.IsNullOrWhiteSpace( Input ) ) {
                return;
            }

            double enterValue;
            if( !double.TryParse( Input, out enterValue ) ) {
                return;
            }

            // Zero is not given a sign.
            if( Input == "0" ) {
                return;
            }

            // Negative numbers lose their leading "-". Text such as "-0" or "-0." parses as 0, not
            // below it, so the Contains branch removes its sign. Otherwise "-" is prefixed, so
            // "12" becomes "-12".
            if( enterValue < 0 ) {
                Input = Input.Remove( 0, 1 );
            } else if( Input.Contains( "-" ) ) {
                Input = Input.Remove( 0, 1 );
            } else {
                Input = "-" + Input;
            }
        }

        /// <summary>
        /// 1文字削除ボタン押下処理
        /// </summary>
        private void BackSpaceButton_Click( object sender, RoutedEventArgs e )
        {
            if( !( sender is Button ) ) {
                return;
            }

            EndNotSetValueYet();

            if( string.IsNullOrEmpty( Input ) ) {
                return;
            }

            // A sign with a single digit, such as "-5", is cleared entirely so that a lone "-" is
            // not left behind.
            if( Input.Length == 2 && Input.Contains( "-" ) ) {
                Input = string.Empty;
                return;
            }

            Input = Input.Remove( Input.Length-1 );
        }

        /// <summary>
        /// Enterボタン押下処理
        /// </summary>
        private void NmEnterButton_Click( object sender, RoutedEventArgs e )
        {
            if( !( sender is Button ) ) {
                return;
            }

            // Null, empty and "-" do not parse, so Enter then raises nothing and keeps Input.
            double enterValue;
            if( !double.TryParse( Input, out enterValue ) ) {
                return;
            }

            if( this.MaxValue.HasValue ) {
                if( enterValue > this.MaxValue.Value ) {
                    enterValue = this.MaxValue.Value;
                }
            }

            // Min is applied after max, so if MinValue exceeds MaxValue the result is MinValue; 50
            // with max 10 and min 20 becomes 10, then 20.
            if( this.MinValue.HasValue ) {
                if( enterValue < this.MinValue.Value ) {
                    enterValue = this.MinValue.Value;
                }
            }

            // Raised before Input is cleared, so handlers still see the entered text in Input.
            EnterClickRoutedEventArgs args = new EnterClickRoutedEventArgs( EnterClickEvent,
                                                                            this );
            args.Value = enterValue;
            RaiseEvent( args );

            // 入力エリアをクリアする
            Input = string.Empty;
        }

        /// <summary>
        /// 加算ボタン押下処理
        /// </summary>
        private void IncrementButton_Click( object sender, RoutedEventArgs e )
        {
            // Accepts any ButtonBase, so a RepeatButton can drive repeated steps.
            if ( !( sender is ButtonBase ) ) {
                return;
            }

			// 未入力終了
			if( this.IsNotSetValueYet ) {
				// Only the flag is dropped and Input is kept, so the pending value becomes the
				// base for the step.
				this.IsNotSetValueYet = false;
			}

            // Without a Step, the unit is 10 to the power of minus DecimalPoint, so DecimalPoint 2
            // steps by 0.01.
            double enterValue;
            // Trace with Input "7", Step 5, DecimalPoint 0: 7 + 5 = 12, rounding keeps 12, and
            // ConvertStepValue subtracts 12 % 5 = 2 to give 10, which is then capped by MaxValue.
            if ( double.TryParse( Input, out enterValue ) ) {
                // Step値が設定されている場合はそちらを優先。
                // されていない場合は小数点以下使用時を1の単位にして計算する。
                double addValue = this.Step ?? Math.Pow( 0.1, this.DecimalPoint );

                // 丸め込まないと表示がおかしくなることがある。
                double value = Math.Round( enterValue + addValue, this.DecimalPoint );

                // Step値で割る
                value = ConvertStepValue( value, this.Step, true );

                // 最大値の判定して入力値を決める
                if (this.MaxValue != null)
                {
                    // Only the upper bound is checked here; a result below MinValue is left as is.
                    var equalValue = value.CompareTo(this.MaxValue.Value);
				    if( equalValue > 0) {
					    value = this.MaxValue.Value;
				    }
                }

                // value is never null here, so the third argument is not returned; 2.5 with
                // DecimalPoint 2 becomes "2.50".
                this.Input = ConvertDecimalStr( value, this.DecimalPoint, this.Input );
            }
            else
            {
                // With unparseable Input and no DefaultValue, Input stays as it is.
                if (this.DefaultValue != null)
                {
                    this.Input = ConvertDecimalStr(this.DefaultValue, this.DecimalPoint, this.Input);
                }
            }
        }

        /// <summary>
        /// With DecimalPoint 0, increment subtracts the remainder of value divided by step and
        /// decrement adds it. With decimals, the value is floored to as many places as Step has.
        /// Without a Step, the value is returned unchanged.
        /// </summary>
        private double ConvertStepValue(double value, double? step, bool isIncrement)
        {
            if (step.HasValue && DecimalPoint == 0)
            {
                // The C# remainder keeps the sign of value, so -3 % 5 is -3 and an increment moves
                // -3 up to 0.
                var modValue = value % step.Value;
                value += modValue * (isIncrement ? -1 : 1);
            }
            else if (step.HasValue && value.CompareTo(step.Value) >= 0 && step.Value.CompareTo(0.0) > 0 && this.DecimalPoint > 0)
            {

                // This branch runs only for a positive Step no greater than value; a smaller value
                // passes through unchanged.
                double baseValue = value;
                int decimalNumber = 0;
                // Counts how many times Step is multiplied by 10 before reaching 1, so 0.05 goes
                // to 0.5 then 5 and gives two places; a Step of 1 or more gives zero, and Floor
                // then leaves the value as is.
                for (double i = step.Value; ; i *= 10)
                {
                    if (i.CompareTo(1.0) >= 0)
                    {
                        break;
                    }
                    decimalNumber++;
                }

                // Value 1.27 stays 1.27 with Step 0.05 but becomes 1.2 with Step 0.25, because
                // only the count of places is used, not Step itself.
                value = Floor(baseValue, decimalNumber);
            }
            return value;
        }

        /// <summary>
		/// 減算ボタン押下処理
		/// </summary>
		private void DecrementButton_Click( object sender, RoutedEventArgs e )
        {
            // Mirrors the increment handler, subtracting Step instead and enforcing only MinValue.
            if ( !( sender is ButtonBase ) ) {
                return;
            }

			// 未入力終了
			if( this.IsNotSetValueYet ) {
				this.IsNotSetValueYet = false;
			}

			double enterValue;
            if ( double.TryParse( Input, out enterValue ) ) {
                // Step値が設定されている場合はそちらを優先。
                // されていない場合は小数点以下使用時を1の単位にして計算する。
                double subValue = this.Step ?? Math.Pow( 0.1, this.DecimalPoint );

                // 丸め込まないと表示がおかしくなることがある。
                double value = Math.Round( enterValue - subValue, this.DecimalPoint );

                // Step値で割る
                value = ConvertStepValue( value, this.Step, false );

                // 設定した数分より入力を減らしていない。
                if ( this.MinValue != null ) {
                    var equalValue = value.CompareTo( this.MinValue.Value );
                    if ( 0 > equalValue) {
                        value = this.MinValue.Value;
                    }
                }

                this.Input = ConvertDecimalStr( value, this.DecimalPoint, this.Input );
            }
            else
            {
                if (this.DefaultValue != null)
                {
                    this.Input = ConvertDecimalStr(this.DefaultValue, this.DecimalPoint, this.Input);
                }
            }
        }

        /// <summary>
        /// 指定に基づき、文字列のフォーマット
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="decimalPoint">文字列の小数桁数</param>
        /// <param name="defaultStr">値nullの場合、戻り値の代わりに、指定したの文字列を返却する</param>
        /// <returns>文字列</returns>
        public static string ConvertDecimalStr( double? value, int decimalPoint, string defaultStr )
        {
            // Uses the fixed-point "f" specifier, so value 3 with decimalPoint 1 gives "3.0";
            // defaultStr is returned only for a null value.
            if ( value != null) {
                return value.Value.ToString( "f" + decimalPoint );
            } else {
                return defaultStr;
            }
        }

        /// <summary>
        /// 入力値が最大と最小範囲外であるかどうかを確認して、値を変更予定
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="maxValue">最大値</param>
        /// <param name="minValue">最小値</param>
        /// <returns>修正後の数</returns>
        public static double ConvertMinMaxInRangeValue( double value, double? maxValue, double? minValue )
        {
            // When both bounds exist and max is below min, the value is returned unclamped rather
            // than favoring either bound.
            if( maxValue.HasValue && minValue.HasValue )
            {
                if( maxValue.Value.CompareTo( minValue.Value ) < 0 )
                {
                    // 最小値が最大値を超えるの場合、値が修正しない
                    return value;
                }
            }
            
            // At most one bound applies: 12 with max 10 and min 0 returns 10, and -1 returns 0.
            if( maxValue.HasValue && value.CompareTo( maxValue.Value ) > 0 )
            {
                value = maxValue.Value;
            }
            else if( minValue.HasValue && value.CompareTo( minValue.Value ) < 0 )
            {
                value = minValue.Value;
            }

            return value;
        }

        /// <summary>
        /// 値小数点位置を対比切り捨て
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="decimalPoint">小数点位置</param>
        /// <returns></returns>
        public static double Floor( double value, int decimalPoint )
        {
            // Zero or negative places return the value unchanged.
            if( decimalPoint > 0 )
            {
                var baseValue = Math.Pow( 10, decimalPoint );
                var tempValue = value * baseValue;
                // The inner Round removes multiplication noise before flooring: 1.15 * 100 yields
                // 114.99999999999999, which rounds to 115, so the result is 1.15 rather than 1.14.
                // Flooring goes toward negative infinity, so -1.231 with two places becomes -1.24.
                return Math.Round( Math.Floor( Math.Round( tempValue, decimalPoint ) ) / baseValue, decimalPoint );

            }
            else
            {
                return value;
            }
        }
    }
}
