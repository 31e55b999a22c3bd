using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace RenteTo
{
    /// <summary>The launcher: the list of the puzzle games; a tap opens the game's first puzzle.</summary>
    [Activity(Label = "RenteTo", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class GameListPage : Activity
    {
        /// <summary>The board page of each game.</summary>
        static readonly Dictionary<GameType, Type> Pages = new Dictionary<GameType, Type>
        {
            { GameType.Hitori, typeof(HitoriBoardPage) },
            { GameType.Tapa, typeof(TapaBoardPage) },
            { GameType.TapaIslands, typeof(TapaIslandsBoardPage) },
            { GameType.TapAlike, typeof(TapAlikeBoardPage) },
            { GameType.TapARow, typeof(TapARowBoardPage) },
            { GameType.TapDifferently, typeof(TapDifferentlyBoardPage) },
            { GameType.Tatami, typeof(TatamiBoardPage) },
            { GameType.Tatamino, typeof(TataminoBoardPage) },
            { GameType.TennerGrid, typeof(TennerGridBoardPage) },
            { GameType.Tents, typeof(TentsBoardPage) },
            { GameType.TheOddBrick, typeof(TheOddBrickBoardPage) },
            { GameType.Thermometers, typeof(ThermometersBoardPage) },
            { GameType.TierraDelFuego, typeof(TierraDelFuegoBoardPage) },
            { GameType.TurnTwice, typeof(TurnTwiceBoardPage) },
            { GameType.Walls, typeof(WallsBoardPage) },
            { GameType.WallSentinels, typeof(WallSentinelsBoardPage) },
        };

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var games = Pages.Keys.ToArray();
            var list = new ListView(this);
            list.SetBackgroundColor(AppDelegate.BackgroundBrush);
            list.Adapter = new GamesAdapter(this, games);
            list.ItemClick += (sender, e) =>
            {
                var intent = new Intent(this, Pages[games[e.Position]]);
                intent.PutExtra(BaseBoardPage.SelectedLevelExtra, 0);
                StartActivity(intent);
            };
            SetContentView(list);
        }

        class GamesAdapter : ArrayAdapter<GameType>
        {
            public GamesAdapter(Context context, GameType[] games) : base(context, -1, -1, games)
            {
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var row = convertView as CustomTextView ?? LabelHelper.CreateLabel(Context, null, FontHelpers.MidFont18);
                row.Text = GetItem(position).ToString();
                row.SetMinimumHeight(SizeHelper.SettingsListItemHeight);
                return row;
            }
        }
    }
}
