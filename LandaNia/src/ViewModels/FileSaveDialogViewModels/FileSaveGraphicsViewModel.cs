/*
 * Previews a graphic in up to three color modes while saving. GraphicsSources holds one image slot
 * per mode, GraphicsSelection marks the chosen mode as a one-hot list of flags, and GraphicsSource
 * is the image currently shown. SetGraphics converts a System.Drawing bitmap to a BitmapImage,
 * stores it in its mode's slot and refreshes the shown image. SetColorMode changes the chosen mode
 * and switches the shown image, and SetDisplayGraphicsCommand runs the same refresh on request.
 * Shown images are frozen, which makes them read-only and usable across threads in WPF.
 */
using Prism.Commands;
using Prism.Mvvm;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.Core.Helpers;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;

namespace LandaNia.ViewModels.FileSaveDialogViewModels
{
    namespace FileSaveViewModels
    {
        /// <summary>
        /// グラフィックファイル保存用ViewModel
        /// </summary>
        public class FileSaveGraphicsViewModel : BindableBase, IFileSaveViewModel
        {
            BitmapImage _graphicsSource;    // グラフィックイメージ
            public BitmapImage GraphicsSource
            {
                get { return _graphicsSource; }
                set { SetProperty(ref _graphicsSource, value); }
            }
            // グラフィック選択
            public ObservableCollection<bool> GraphicsSelection
            {
                get { return _graphicsSelection; }
                set { SetProperty(ref _graphicsSelection, value); }
            }
            /// <summary>
            /// The second mode is selected at start. Position i in this list matches slot i in
            /// GraphicsSources and value i of ColorMode.
            /// </summary>
            ObservableCollection<bool> _graphicsSelection = new ObservableCollection<bool>() { false, true, false };

            // グラフィックイメージリスト
            public ObservableCollection<BitmapImage> GraphicsSources
            {
                get { return _graphicsSources; }
                set { SetProperty(ref _graphicsSources, value); }
            }
            /// <summary>
            /// Three empty slots, one per color mode, which SetGraphics fills later. A mode's
            /// preview stays null until its slot is filled.
            /// </summary>
            ObservableCollection<BitmapImage> _graphicsSources = new ObservableCollection<BitmapImage>() { null, null, null };
//-------------------------------------------------------------------------------------------------------------------
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public FileSaveGraphicsViewModel()
            {
                // Reads the fields directly, so no change notification is raised during
                // construction. With the defaults this picks slot 1, which is still null, so the
                // null-conditional Freeze does nothing.
                int colorMode = _graphicsSelection.IndexOf(true);
                _graphicsSource = _graphicsSources[colorMode];
                _graphicsSource?.Freeze();

                // Lets a bound control bring GraphicsSource back in step with the flags, e.g.
                // after a flag is changed directly in GraphicsSelection, which by itself does not
                // update the shown image.
                SetDisplayGraphicsCommand = new DelegateCommand(() =>
                {
                    SetDisplayGraphics();
                });
            }
//-------------------------------------------------------------------------------------------------------------------
            /// <summary>
            /// 選択中のカラーモードを取得する
            /// </summary>
            /// <returns></returns>
            internal int GetColorMode()
            {
                // Defaults to 0 when no flag is set, whereas GetGraphicFormat in the setup models
                // returns -1. If several flags are set, the last one wins.
                int index = 0;
                //選択値取得
                for(int i=0; i<_graphicsSelection.Count; ++i)
                {
                    if(_graphicsSelection[i] == true)
                    {
                        index = i;
                    }
                }

                return index;
            }
            /// <summary>
            /// カラーモード選択を設定する
            /// </summary>
            /// <param name="colorMode"></param>
            internal void SetColorMode(int colorMode)
            {
                int count = _graphicsSelection.Count;
                // Only 0 to 2 pass with three flags, and the value must also be defined in
                // ColorMode; a rejected value changes nothing.
                if (colorMode < 0 || colorMode > (count - 1))
                {
                    return;
                }
                if (!System.Enum.IsDefined(typeof(EnumManager.ColorMode), colorMode))
                {
                    //未定義
                    return;
                }
                // Clearing every flag and then setting one keeps exactly one flag true.
                for (int i = 0; i < count; ++i)
                {
                    _graphicsSelection[i] = false;
                }
                GraphicsSelection[colorMode] = true;
                // フォーカスのあるイメージに切り替え
                GraphicsSource = _graphicsSources[colorMode];
                // Freeze returns at once for an image that is already frozen, so switching back to
                // a mode whose image was shown before does no harm.
                GraphicsSource?.Freeze();
            }
            /// <summary>
            /// カラーモードのビットマップを設定する
            /// </summary>
            /// <param name="colorMode"></param>
            /// <param name="graphics"></param>
            internal void SetGraphics(int colorMode, System.Drawing.Bitmap graphics)
            {
                // Applies the same range and ColorMode checks as SetColorMode, and an invalid mode
                // drops the bitmap without storing it. After storing, SetDisplayGraphics re-reads
                // the selected slot, so the preview changes only when colorMode is the selected
                // mode.
                int count = _graphicsSelection.Count;
                if (colorMode < 0 || colorMode > (count - 1))
                {
                    return;
                }
                if (!System.Enum.IsDefined(typeof(EnumManager.ColorMode), colorMode))
                {
                    //未定義
                    return;
                }

                // ビットマップイメージ化
                BitmapImage image = FileOperationHelper.CreateBitmapImage(graphics);
                // リストに登録
                GraphicsSources[colorMode] = image;

                // フォーカスのあるイメージに切り替え
                SetDisplayGraphics();
            }

            /// <summary>
            /// フォーカスのあるカラーモードのイメージに切り替える
            /// </summary>
            void SetDisplayGraphics()
            {
                // Expects one flag to be set: IndexOf takes the first true position, and returns
                // -1, which is not a valid slot, when none is set.
                int colorMode = _graphicsSelection.IndexOf(true);
                // フォーカスのあるイメージに切り替え
                GraphicsSource = _graphicsSources[colorMode];
                // イメージが読み取り専用かチェック
                if (GraphicsSource != null && GraphicsSource.CanFreeze)
                {
                    // CanFreeze is checked first because Freeze throws on an image that cannot be
                    // frozen. An already frozen image passes the check and stays as it is.
                    GraphicsSource?.Freeze();
                }
            }

            /// <summary>
            /// 表示イメージ切り替えコマンド
            /// </summary>
            public DelegateCommand SetDisplayGraphicsCommand { get; }
        }
    }
}
