/*
 * Starts the app with a scrolling list of the puzzle games and opens a game's board page when its
 * row is tapped. The game-to-page dictionary drives both steps. Its keys, copied once into an
 * array, fill the list and turn a tapped row position back into a game, and its values name the
 * activity to start. Each start asks for level 0, and the board page opens over this one, so
 * finishing it returns here. Rows are plain labels made by a small adapter that recycles them.
 */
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
            { GameType.BoxItAgain, typeof(BoxItAgainBoardPage) },
            { GameType.BoxItAround, typeof(BoxItAroundBoardPage) },
            { GameType.BoxItUp, typeof(BoxItUpBoardPage) },
            { GameType.Branches, typeof(BranchesBoardPage) },
            { GameType.Bridges, typeof(BridgesBoardPage) },
            { GameType.BusySeas, typeof(BusySeasBoardPage) },
            { GameType.BWTapa, typeof(BWTapaBoardPage) },
            { GameType.Calcudoku, typeof(CalcudokuBoardPage) },
            { GameType.CarpentersSquare, typeof(CarpentersSquareBoardPage) },
            { GameType.CarpentersWall, typeof(CarpentersWallBoardPage) },
            { GameType.CastleBailey, typeof(CastleBaileyBoardPage) },
            { GameType.Clouds, typeof(CloudsBoardPage) },
            { GameType.CoffeeAndSugar, typeof(CoffeeAndSugarBoardPage) },
            { GameType.Consecutives, typeof(ConsecutivesBoardPage) },
            { GameType.DesertDunes, typeof(DesertDunesBoardPage) },
            { GameType.DigitalBattleShips, typeof(DigitalBattleShipsBoardPage) },
            { GameType.DisconnectFour, typeof(DisconnectFourBoardPage) },
            { GameType.Domino, typeof(DominoBoardPage) },
            { GameType.FenceItUp, typeof(FenceItUpBoardPage) },
            { GameType.FenceLits, typeof(FenceLitsBoardPage) },
            { GameType.FenceSentinels, typeof(FenceSentinelsBoardPage) },
            { GameType.Fillomino, typeof(FillominoBoardPage) },
            { GameType.FourMeNot, typeof(FourMeNotBoardPage) },
            { GameType.FussyWaiter, typeof(FussyWaiterBoardPage) },
            { GameType.Futoshiki, typeof(FutoshikiBoardPage) },
            { GameType.Galaxies, typeof(GalaxiesBoardPage) },
            { GameType.Gardener, typeof(GardenerBoardPage) },
            { GameType.Hedgehog, typeof(HedgehogBoardPage) },
            { GameType.HiddenPath, typeof(HiddenPathBoardPage) },
            { GameType.HiddenStars, typeof(HiddenStarsBoardPage) },
            { GameType.Hidoku, typeof(HidokuBoardPage) },
            { GameType.Hitori, typeof(HitoriBoardPage) },
            { GameType.HolidayIsland, typeof(HolidayIslandBoardPage) },
            { GameType.Kakurasu, typeof(KakurasuBoardPage) },
            { GameType.Kakuro, typeof(KakuroBoardPage) },
            { GameType.Knightoku, typeof(KnightokuBoardPage) },
            { GameType.Kropki, typeof(KropkiBoardPage) },
            { GameType.Landscaper, typeof(LandscaperBoardPage) },
            { GameType.Landscapes, typeof(LandscapesBoardPage) },
            { GameType.LightBattleShips, typeof(LightBattleShipsBoardPage) },
            { GameType.LightenUp, typeof(LightenUpBoardPage) },
            { GameType.Lighthouses, typeof(LighthousesBoardPage) },
            { GameType.LineSweeper, typeof(LineSweeperBoardPage) },
            { GameType.Lits, typeof(LitsBoardPage) },
            { GameType.Loopy, typeof(LoopyBoardPage) },
            { GameType.Magnets, typeof(MagnetsBoardPage) },
            { GameType.Masyu, typeof(MasyuBoardPage) },
            { GameType.Mathrax, typeof(MathraxBoardPage) },
            { GameType.MineShips, typeof(MineShipsBoardPage) },
            { GameType.Minesweeper, typeof(MinesweeperBoardPage) },
            { GameType.MiniLits, typeof(MiniLitsBoardPage) },
            { GameType.Mirrors, typeof(MirrorsBoardPage) },
            { GameType.MoreOrLess, typeof(MoreOrLessBoardPage) },
            { GameType.Mosaik, typeof(MosaikBoardPage) },
            { GameType.Neighbours, typeof(NeighboursBoardPage) },
            { GameType.Nooks, typeof(NooksBoardPage) },
            { GameType.NorthPoleFishing, typeof(NorthPoleFishingBoardPage) },
            { GameType.NoughtsAndCrosses, typeof(NoughtsAndCrossesBoardPage) },
            { GameType.NumberCrossing, typeof(NumberCrossingBoardPage) },
            { GameType.NumberLink, typeof(NumberLinkBoardPage) },
            { GameType.NumberPath, typeof(NumberPathBoardPage) },
            { GameType.Nurikabe, typeof(NurikabeBoardPage) },
            { GameType.OddsAreEven, typeof(OddsAreEvenBoardPage) },
            { GameType.Orchards, typeof(OrchardsBoardPage) },
            { GameType.OverUnder, typeof(OverUnderBoardPage) },
            { GameType.PaintTheNurikabe, typeof(PaintTheNurikabeBoardPage) },
            { GameType.Pairakabe, typeof(PairakabeBoardPage) },
            { GameType.ParkLakes, typeof(ParkLakesBoardPage) },
            { GameType.ParkingLot, typeof(ParkingLotBoardPage) },
            { GameType.Pata, typeof(PataBoardPage) },
            { GameType.Planks, typeof(PlanksBoardPage) },
            { GameType.PowerGrid, typeof(PowerGridBoardPage) },
            { GameType.ProductSentinels, typeof(ProductSentinelsBoardPage) },
            { GameType.ProofOfQuilt, typeof(ProofOfQuiltBoardPage) },
            { GameType.RippleEffect, typeof(RippleEffectBoardPage) },
            { GameType.RobotCrosswords, typeof(RobotCrosswordsBoardPage) },
            { GameType.RobotFences, typeof(RobotFencesBoardPage) },
            { GameType.Rooms, typeof(RoomsBoardPage) },
            { GameType.Sentinels, typeof(SentinelsBoardPage) },
            { GameType.SheepAndWolves, typeof(SheepAndWolvesBoardPage) },
            { GameType.ShopAndGas, typeof(ShopAndGasBoardPage) },
            { GameType.Skydoku, typeof(SkydokuBoardPage) },
            { GameType.Skyscrapers, typeof(SkyscrapersBoardPage) },
            { GameType.SlantedMaze, typeof(SlantedMazeBoardPage) },
            { GameType.SlitherLink, typeof(SlitherLinkBoardPage) },
            { GameType.Snail, typeof(SnailBoardPage) },
            { GameType.Snake, typeof(SnakeBoardPage) },
            { GameType.Square100, typeof(Square100BoardPage) },
            { GameType.Sumscrapers, typeof(SumscrapersBoardPage) },
            { GameType.TapARow, typeof(TapARowBoardPage) },
            { GameType.TapAlike, typeof(TapAlikeBoardPage) },
            { GameType.TapDifferently, typeof(TapDifferentlyBoardPage) },
            { GameType.Tapa, typeof(TapaBoardPage) },
            { GameType.TapaIslands, typeof(TapaIslandsBoardPage) },
            { GameType.Tatami, typeof(TatamiBoardPage) },
            { GameType.Tatamino, typeof(TataminoBoardPage) },
            { GameType.TennerGrid, typeof(TennerGridBoardPage) },
            { GameType.Tents, typeof(TentsBoardPage) },
            { GameType.TheOddBrick, typeof(TheOddBrickBoardPage) },
            { GameType.Thermometers, typeof(ThermometersBoardPage) },
            { GameType.TierraDelFuego, typeof(TierraDelFuegoBoardPage) },
            { GameType.Trees, typeof(ParksBoardPage) },
            { GameType.TurnTwice, typeof(TurnTwiceBoardPage) },
            { GameType.WallSentinels, typeof(WallSentinelsBoardPage) },
            { GameType.Walls, typeof(WallsBoardPage) },
            { GameType.Yalooniq, typeof(YalooniqBoardPage) },
        };

        /// <summary>
        /// Builds the whole page in code, with no layout resource.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // One array serves both the adapter and the click handler, so row n is always games[n]
            // and the lookup below always finds its key; a game with no entry in Pages gets no
            // row.
            var games = Pages.Keys.ToArray();
            var list = new ListView(this);
            // The rows are transparent labels, so this colour shows through them.
            list.SetBackgroundColor(AppDelegate.BackgroundBrush);
            list.Adapter = new GamesAdapter(this, games);
            list.ItemClick += (sender, e) =>
            {
                // The intent names the board page's class, so Android starts that activity; the
                // extra tells it which puzzle to show.
                var intent = new Intent(this, Pages[games[e.Position]]);
                // Every game opens at level 0; nothing here remembers the last puzzle played.
                intent.PutExtra(BaseBoardPage.SelectedLevelExtra, 0);
                // The board page goes on top of this one, and this activity stays in the back
                // stack, so finishing the board page returns to the list.
                StartActivity(intent);
            };
            // Set directly as the content view, the list fills the screen.
            SetContentView(list);
        }

        /// <summary>
        /// Supplies one label for each game, showing the enum value's name.
        /// </summary>
        class GamesAdapter : ArrayAdapter<GameType>
        {
            /// <summary>
            /// The -1 resource ids are never read for list rows, because GetView builds each row
            /// itself and never calls the base version.
            /// </summary>
            public GamesAdapter(Context context, GameType[] games) : base(context, -1, -1, games)
            {
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // ListView passes a row that has scrolled off screen back as convertView, and
                // reusing it avoids making a new label for each row. The as-cast gives null when
                // no row is offered, and then a new centred label at size 18 with no text is made.
                var row = convertView as CustomTextView ?? LabelHelper.CreateLabel(Context, null, FontHelpers.MidFont18);
                // The row shows the enum name as written, for example BoxItAgain or TheOddBrick,
                // with no spacing added.
                row.Text = GetItem(position).ToString();
                // This is set on reused rows too, which does no harm since the value never
                // changes.
                row.SetMinimumHeight(SizeHelper.SettingsListItemHeight);
                return row;
            }
        }
    }
}
