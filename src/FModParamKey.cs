/// <summary>
/// Holds shared sound constants. MUSIC_KEY0 to MUSIC_KEY15 and AMB_KEY0 to AMB_KEY7 each equal
/// their own suffix, so MUSIC_KEY3 and AMB_KEY3 are both 3 and cannot be told apart by value. The
/// string constants are path-style event names under event:/ui/. There is one for each building
/// screen (market, castle, tavern, college, territory, smithy, treasure ship) and five for buttons:
/// a general one and one each for weapon, accessory, corselet and shoes.
/// </summary>
public class FModParamKey{
	
	public const int MUSIC_KEY0 = 0 ; 
	public const int MUSIC_KEY1 = 1 ; 
	public const int MUSIC_KEY2 = 2 ; 
	public const int MUSIC_KEY3 = 3 ; 
	public const int MUSIC_KEY4 = 4 ; 
	public const int MUSIC_KEY5 = 5 ; 
	public const int MUSIC_KEY6 = 6 ; 
	public const int MUSIC_KEY7 = 7 ; 
	public const int MUSIC_KEY8 = 8 ; 
	public const int MUSIC_KEY9 = 9 ; 
	public const int MUSIC_KEY10 = 10 ; 
	public const int MUSIC_KEY11 = 11 ; 
	public const int MUSIC_KEY12 = 12 ; 
	public const int MUSIC_KEY13 = 13 ; 
	public const int MUSIC_KEY14 = 14 ; 
	public const int MUSIC_KEY15 = 15 ; 
	
	public const int AMB_KEY0 = 0; 
	public const int AMB_KEY1 = 1; 
	public const int AMB_KEY2 = 2; 
	public const int AMB_KEY3 = 3; 
	public const int AMB_KEY4 = 4; 
	public const int AMB_KEY5 = 5; 
	public const int AMB_KEY6 = 6; 
	public const int AMB_KEY7 = 7; 
	//集市声音
	public const string E_MARKET = "event:/ui/ui_market";
	//城堡
	public const string E_CASTLE = "event:/ui/ui_castle";
	//酒馆
	public const string E_TAVERN = "event:/ui/ui_tavern";

	//学校
	public const string E_COLLEGE = "event:/ui/ui_college";

	//领土
	public const string E_TERRITORY = "event:/ui/ui_territory";

	//铁匠铺
	public const string E_SMITHY = "event:/ui/ui_smithy";

	//藏宝船
	public const string E_TREASURESHIP = "event:/ui/ui_treasureship";
	
	//按钮音效
	public const string E_BTN_BUTTON = "event:/ui/ui_button";
	//按钮音效
	public const string E_BTN_WEAPON = "event:/ui/ui_button_weapon";
	//按钮音效
	public const string E_BTN_ACCESSORY  = "event:/ui/ui_button_accessory";
	//按钮音效
	public const string E_BTN_CORSELET  = "event:/ui/ui_button_corselet";
	//按钮音效
	public const string E_BTN_SHOES  = "event:/ui/ui_button_shoes";
		


}
