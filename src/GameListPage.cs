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
            { GameType.Abc, typeof(AbcBoardPage) },
            { GameType.AbstractPainting, typeof(AbstractPaintingBoardPage) },
            { GameType.Archipelago, typeof(ArchipelagoBoardPage) },
            { GameType.Arrows, typeof(ArrowsBoardPage) },
            { GameType.BalancedTapas, typeof(BalancedTapasBoardPage) },
            { GameType.BattleShips, typeof(BattleShipsBoardPage) },
            { GameType.BlackBox, typeof(BlackBoxBoardPage) },
            { GameType.BootyIsland, typeof(BootyIslandBoardPage) },
            { GameType.BotanicalPark, typeof(BotanicalParkBoardPage) },
            { GameType.Branches, typeof(BranchesBoardPage) },
            { GameType.Bridges, typeof(BridgesBoardPage) },
            { GameType.BusySeas, typeof(BusySeasBoardPage) },
            { GameType.BWTapa, typeof(BWTapaBoardPage) },
            { GameType.Calcudoku, typeof(CalcudokuBoardPage) },
            { GameType.CarpentersWall, typeof(CarpentersWallBoardPage) },
            { GameType.Hitori, typeof(HitoriBoardPage) },
            { GameType.Tents, typeof(TentsBoardPage) },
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
