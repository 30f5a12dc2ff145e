/// <summary>
/// Defines the game's enumerations: ad timers, UI buttons, enemies, cards, missions, tiles, sounds,
/// skins, themes, trails, wheel prizes and more. Most members have explicit integers. Unity
/// serializes enum fields, such as DifficultySet's badGuyTypes or the wheel's reward array, by that
/// integer. Renaming a member leaves serialized data intact, but renumbering or reusing a value
/// changes what that data means.
/// </summary>
public enum AdTimerType
{
	MediumCardPack = 0,
	EndGameBanner = 1,
	DoubleGems = 2,
	TimedDblGems = 3,
	CardRecharge = 4,
	AutoDigbots = 5,
	WeekendDeal = 6,
	SpinWheel = 7,
}

public enum ArrowButtonType
{
	ArrowOpen = 0,
	ArrowClose = 1,
	Settings = 2,
	Missions = 3,
	Digbots = 4,
	GameCentre = 5,
	LeaderboardsGP = 6,
	AchivementsGP = 7,
	Google = 8,
	Stats = 9,
	Video = 10,
}

public enum BadGuyType
{
	/// <summary>
	/// Zero is None, so a default-initialised or newly added entry in a serialized list means no
	/// enemy.
	/// </summary>
	None = 0,
	PatrolClockwise = 1,
	PatrolCounterClockwise = 2,
	HorizontalTunneller = 3,
	Exploder = 4,
	Worm = 5,
	HorizontalTunnellerGiant = 6,
	VerticalGiant = 7,
	Lava = 8,
}

public enum CardBetType
{
	Distance = 0,
	Drilling = 1,
}

public enum CardCallbackType
{
	DrillTile = 0,
	DrillLava = 1,
	ReceivedCashFromTile = 2,
	ReceiveCashFromKillingEnemy = 3,
	CaveInOccured = 4,
}

public enum CardFamily
{
	None = 0,
	Drilling = 1,
	Shields = 2,
	Currency = 3,
	Death = 4,
	Enemy = 5,
	World = 6,
	Wildcard = 7,
	Gamble = 8,
	Uber = 9,
}

public enum CardFilter
{
	None = 0,
	OnlyAvailable = 1,
}

/// <summary>
/// Values rise with rarity, from Common 0 to Uber 3; keep that order if anything compares them
/// numerically.
/// </summary>
public enum CardRarity
{
	Common = 0,
	Rare = 1,
	Epic = 2,
	Uber = 3,
}

public enum ContainerFocusReason
{
	FocusMovedUpStack = 0,
	FocusMovedDownStack = 1,
}

public enum CustomDisplayModes
{
	All = 0,
	Available = 1,
	New = 2,
	Owned = 3,
}

public enum DailyMissionState
{
	NotAccepted = 0,
	InProgress = 1,
	FinishedNotCollected = 2,
	FinishedAndCollectedReward = 3,
}

public enum DailyMissionType
{
	DrillMediumTiles = 0,
	DrillToughTiles = 1,
	ActivateBombs = 2,
	CollectGems = 3,
	SurviveCaveIns = 4,
	SaveLifeWithShield = 5,
	TravelMetres = 6,
	DrillLasers = 7,
}

public enum DiggerMoveDirection
{
	None = 0,
	Up = 1,
	Down = 2,
	Left = 3,
	Right = 4,
}

public enum GiftPackType
{
	Basic = 0,
	Medium = 1,
	Mega = 2,
	EndOfGameFreeGift = 3,
	EndOfGameAd = 4,
	WeekendDeal = 5,
}

public enum IAPAvailableState
{
	Available = 0,
	AlreadyOwned = 1,
	IAPSystemReportedUnavailable = 2,
}

public enum IAPItem
{
	LargePack = 0,
	TimeDoubler = 1,
	AutoDigBots = 2,
	VIPPass = 3,
	TokenPack = 4,
}

public enum IAPResults
{
	SUCCESS = 0,
	FAILED = 1,
	DEFERRED = 2,
	RESTORED = 3,
	BLOCKED = 4,
	CANCELLED = 5,
}

public enum KillReason
{
	None = 0,
	Volume = 1,
	Laser = 2,
	Digger = 3,
	Explosion = 4,
	Lava = 5,
	CaveIn = 6,
}

public enum LaserType
{
	Timed = 0,
	Persistent = 1,
}

public enum LevelState
{
	PreGame = 0,
	Playing = 1,
	Paused = 2,
	GameOver = 3,
	Resetting = 4,
}

/// <summary>
/// LogoContainer moves through these one step at a time, Hide to Half to Show and back. It passes
/// spin levels 1, 2 and 3 to SM for them.
/// </summary>
public enum LogoState
{
	Hide = 0,
	Half = 1,
	Show = 2,
}

public enum MiscellaneousEvent
{
	CaveIn = 0,
	CausedExplosion = 1,
	ProvokedPink = 2,
	GemsEarned = 3,
	CardPacksOpened = 4,
	ChainExplosions = 5,
	BestDepth = 6,
	BestGems = 7,
	CurrentLevel = 8,
	BombsActivated = 9,
	CaveInsSurvived = 10,
	SavedLifeWithShieldCard = 11,
	DailiesCompleted = 12,
	BestDailyStreak = 13,
	TokensCollectedInGame = 14,
}

public enum MissionType
{
	DigMetres = 0,
	CollectGems = 1,
	DrillTiles = 2,
	DrillLasers = 3,
	CauseExplosions = 4,
	DrillCrystals = 5,
	CauseCaveIns = 6,
	ProvokePink = 7,
	KillEnemies = 8,
	DestroyLava = 9,
	EmptyDigbots = 10,
	ChainReactions = 11,
	Unlock = 12,
}

/// <summary>
/// Same names and values as DiggerMoveDirection, so an integer cast between the two only works
/// while both stay identical.
/// </summary>
public enum MoveDirection
{
	None = 0,
	Up = 1,
	Down = 2,
	Left = 3,
	Right = 4,
}

public enum MusicState
{
	Start = 0,
	Menu = 1,
	Game = 2,
}

public enum ParticleIntensity
{
	Low = 0,
	Medium = 1,
	Yolo = 2,
}

public enum PlayerSkin
{
	/// <summary>
	/// Random is -1, outside the skin range that starts at 0, so it never collides with a real
	/// skin; new skins go after Rosie = 53.
	/// </summary>
	Random = -1,
	Default = 0,
	Red = 1,
	Shoveller = 2,
	Aviator = 3,
	MrsDigby = 4,
	DigbyJr = 5,
	Lightning = 6,
	Hazmat = 7,
	SirDigby = 8,
	Mouse = 9,
	Astronaut = 10,
	Ninja = 11,
	Dinosaur = 12,
	Knight = 13,
	Outfolded = 14,
	Cubemen = 15,
	Grey = 16,
	Green = 17,
	Leprechaun = 18,
	CrashDummy = 19,
	Diver = 20,
	Greensuit = 21,
	Jester = 22,
	Sunflower = 23,
	OneMoreJump = 24,
	Egg = 25,
	Chick = 26,
	Bunny = 27,
	Strawberry = 28,
	Hotdog = 29,
	Nachos = 30,
	IceCream = 31,
	Unicorn = 32,
	Dog = 33,
	Cat = 34,
	Monkey = 35,
	Shark = 36,
	Bee = 37,
	Penguin = 38,
	Lobster = 39,
	Kangaroo = 40,
	Koala = 41,
	Dragon = 42,
	DragonC = 43,
	Football = 44,
	Miner = 45,
	Eskimo = 46,
	TV = 47,
	Caveman = 48,
	Fairy = 49,
	Abe = 50,
	Sam = 51,
	Liberty = 52,
	Rosie = 53,
}

public enum PlayerTriggerType
{
	EndOfTutorial = 0,
}

public enum PracticeExitState
{
	Manual = 0,
	Death = 1,
	End = 2,
}

public enum PreGameButtonState
{
	Hide = 0,
	ShowGift = 1,
	ShowBasic = 2,
	ShowWheel = 3,
	ShowMissions = 4,
}

public enum RecordMode
{
	Manual = 0,
	Auto = 1,
	Broadcast = 2,
}

/// <summary>
/// Values are grouped by hundreds: tiles 1–17, enemies 201+, player 401+, world 601+, UI 801+, and
/// game-over and wheel sounds 900+. Value 5 is skipped, so the members are not contiguous.
/// </summary>
public enum SFXType
{
	Empty = 0,
	TILE_DESTROY_MEDIUM = 1,
	TILE_DESTROY_TOUGH = 2,
	TILE_DESTROY_LAVA = 3,
	TILE_DESTROY_LASER = 4,
	TILE_DESTROY_JEWEL_RED = 6,
	TILE_DESTROY_JEWEL_GREEN = 7,
	TILE_DESTROY_JEWEL_YELLOW = 8,
	TILE_DESTROY_JEWEL_BLUE = 9,
	TILE_DESTROY_JEWEL_PINK = 10,
	TILE_BOMB_SPINUP = 11,
	TILE_DRILL_LASER = 12,
	TILE_DRILL_INVINCIBLE = 13,
	TILE_BOMB_EXPLODE = 14,
	TILE_LASER_POWERUP = 15,
	TILE_MEDIUM_DRILL = 16,
	TILE_TOUGH_DRILL = 17,
	ENEMY_EXPLODER_WAKEUP = 201,
	ENEMY_EXPLODER_EXPLODE = 202,
	ENEMY_KILLED = 203,
	ENEMY_STUN = 204,
	ENEMY_EXPLODER_FLASH = 205,
	PLAYER_BEATBESTDEPTH = 401,
	PLAYER_LEVELUP = 402,
	PLAYER_MOVE = 403,
	PLAYER_DRILL = 404,
	PLAYER_DEATH_INFLATE = 405,
	PLAYER_DEATH_POP = 406,
	WORLD_CAVEIN_WARNING = 601,
	WORLD_CAVEIN_ACTIVE = 602,
	UI_LEVELUP = 801,
	UI_BEATBESTGEMS = 802,
	UI_BEATBESTDEPTH = 803,
	UI_EARNEDCOIN = 804,
	UI_RECEIVEDNEWCARD = 805,
	UI_RECEIVEDDUPECARD = 806,
	UI_BUTTON_DOWN = 807,
	UI_EQUIP_CARD = 808,
	UI_UNEQUIP_CARD = 809,
	UI_CARD_DEPLETED = 810,
	UI_BUTTON_UP = 811,
	UI_NUMBER_CYCLE = 812,
	UI_GAME_OVER_SLIDE_UP = 813,
	UI_FLASHY_BUTTON = 814,
	UI_BOTTOM_ICONS_OPEN = 815,
	UI_BOTTOM_ICONS_CLOSE = 816,
	UI_TAP_START = 817,
	UI_SLIDE_DECK_IN = 818,
	UI_SCROLL_DECK = 819,
	UI_SELECT_CHARACTER = 820,
	UI_SELECT_THEME = 821,
	UI_FREE_GIFT_BOUNCE = 822,
	UI_USE_CARD_IN_GAME = 823,
	UI_SELL_CARD = 824,
	UI_FLASH_COIN_EARNED = 825,
	UI_FLASH_COIN_STAR = 826,
	UI_GIFT_COIN_TADA = 827,
	UI_SELECT_CARD = 828,
	UI_MAIN_LOGO = 829,
	UI_MISSION_UNLOCKED = 830,
	UI_CARD_DEPLETED_REVIVE = 831,
	UI_CARD_DEPLETED_RECHARGE = 832,
	UI_CARD_DEPLETED_DISSOLVE = 833,
	UI_PURCHASE_CHARACTER = 834,
	UI_PURCHASE_GENERIC = 835,
	UI_SHOW_DOUBLE_GEMS = 836,
	UI_FORCE_SHOW_CARD = 837,
	UI_FORCE_PICK_CARD = 838,
	UI_APPLY_CARD = 839,
	GO_DIGBOT_NUMBER_CYCLE = 900,
	GO_DIGBOT_SLIDE_IN = 901,
	GO_EARN_COINS_SLIDE_IN = 902,
	GO_GEMS_COINS_NUMBER_CYCLE = 903,
	GO_GEMS_COINS_SLIDE_IN = 904,
	GO_NEXT_LEVEL_NUMBER_CYCLE = 905,
	GO_NEXT_LEVEL_SLIDE_IN = 906,
	UI_WHEEL_TICK = 907,
	UI_WHEEL_FINISHED = 908,
	UI_WHEEL_PRIZE_AWARD = 909,
	UI_WHEEL_DRUMROLL = 910,
}

public enum ShareMode
{
	Gif = 0,
	Screenshot = 1,
}

public enum ShopEvent
{
	FreeGift = 0,
	MediumPackAd = 1,
	MediumPackCoins = 2,
	HeroPackCoins = 3,
	HeroPackIAP = 4,
	WeekendDealCoins = 5,
	GemDoublerAd = 6,
	FeaturedSetCurrent = 7,
	FeaturedSetLegacy = 8,
	FeaturedCard = 9,
	WeekendDealAd = 10,
}

/// <summary>
/// Values are neither sequential nor in declaration order, so never derive a code from a member's
/// position or loop over a numeric range.
/// </summary>
public enum SprocketLanguageCode
{
	EN = 44,
	FR = 82,
	DE = 37,
	IT = 105,
	ES = 57,
	PT = 147,
	JA = 109,
	KO = 117,
	ZH_CN = 202,
	ZH_TW = 200,
	RU = 154,
}

/// <summary>
/// Values are out of declaration order and have gaps: Fossil 4 sits after Candy 5, Snow and Crystal
/// are 100 and 101, and Random is -1. Code must go by value, not by a member's position.
/// </summary>
public enum ThemeTypes
{
	Purple = 0,
	Brown = 1,
	Ice = 2,
	Snow = 100,
	Crystal = 101,
	Volcanic = 3,
	Candy = 5,
	Cheese = 6,
	Fossil = 4,
	Watermelon = 7,
	Slime = 8,
	Honeycomb = 9,
	Chalkboard = 10,
	StPatrick = 11,
	Gameboard = 12,
	Easter = 13,
	Charming = 14,
	Strawberry = 15,
	Beach = 16,
	Ocean = 17,
	Moon = 18,
	Tron = 19,
	Retro = 20,
	StarsStripes = 21,
	Random = -1,
}

/// <summary>
/// JewelRed is 4, but the other jewels are 6 to 9 with LaserGenerator at 5, so a numeric range
/// check for jewels must exclude 5.
/// </summary>
public enum TileType
{
	DestructibleMedium = 0,
	DestructibleTough = 1,
	DestructibleKill = 2,
	DestructibleExplode = 3,
	JewelRed = 4,
	LaserGenerator = 5,
	JewelGreen = 6,
	JewelYellow = 7,
	JewelBlue = 8,
	JewelPink = 9,
	InvincibleVisible = 10,
	LaserBeam = 11,
	InGameToken = 12,
}

/// <summary>
/// Random is 999, far above the last trail (34), so new trails can be appended from 35 onward
/// without reaching it.
/// </summary>
public enum TrailType
{
	None = 0,
	Stars = 1,
	Rainbow = 2,
	Blue = 3,
	Colouredstars = 4,
	Onemorejump = 5,
	Snowflakes = 6,
	Bubbles = 7,
	Cubes = 8,
	Shamrock = 9,
	Digbydefault = 10,
	Laser = 11,
	Neonpink = 12,
	Flame = 13,
	American = 14,
	Butterflies = 15,
	Lovehearts = 16,
	Lightning = 17,
	Stinkcloud = 18,
	Ribbon = 19,
	Speed = 20,
	Music = 21,
	Heartbeat = 22,
	Fireworks = 23,
	Sprinkles = 24,
	Flowers = 25,
	Carddeck = 26,
	Radiation = 27,
	Triplebeam = 28,
	Zigzag = 29,
	Frequency = 30,
	Traintracks = 31,
	Road = 32,
	Sparkles = 33,
	Checkerboard = 34,
	Random = 999,
}

/// <summary>
/// WheelDisplayController assigns one of these to each wheel slot. When a spin ends it adds extra
/// effects for RechargeCard and CardPackAndSpin.
/// </summary>
public enum WheelRewards
{
	UberCard = 0,
	Trail = 1,
	Character = 2,
	RechargeCard = 3,
	CardPackAndSpin = 4,
}
