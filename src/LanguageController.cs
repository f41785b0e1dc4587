using SimpleJSON;
using UnityEngine;

/// <summary>
/// Fills every menu label from the active language pack once at start.
/// </summary>
public class LanguageController : MonoBehaviour
{
	public UILabel play;

	public UILabel replay;

	public UILabel moregames;

	public UILabel exit;

	public UILabel sound;

	public UILabel vibrate;

	public UILabel slow;

	public UILabel effect;

	public UILabel score;

	public UILabel bestscore;

	public UILabel dailybonus;

	public UILabel collect;

	public UILabel levelselect;

	public UILabel start;

	public UILabel lcamera;

	public UILabel yes;

	public UILabel no;

	public UILabel shop;

	public UILabel specialbundle;

	public UILabel saleoff;

	public UILabel youcanpurchaseonce;

	public UILabel overview;

	public UILabel character;

	public UILabel vehicle;

	public UILabel pose;

	public UILabel prop;

	public UILabel dismount;

	public UILabel reset;

	public UILabel ready;

	public UILabel steer;

	public UILabel clearprops;

	public UILabel pause;

	public UILabel resume;

	public UILabel tolevel;

	public UILabel tomenu;

	public UILabel vehicleselect;

	public UILabel characterselect;

	public UILabel propselect;

	public UILabel dismountcomplete;

	public UILabel damagescore;

	public UILabel airscore;

	public UILabel flipscore;

	public UILabel bonebreakingscore;

	public UILabel vehiclebreakingscore;

	public UILabel dismemberscore;

	public UILabel again;

	public UILabel eject;

	public UILabel saleButton;

	public UILabel giftButtonMenu;

	public UILabel lbliketitle;

	public UILabel lbdesclike;

	public UILabel lbrate;

	public UILabel lblater;

	public UILabel lbno;

	public UILabel lbspinzz;

	private void Start()
	{
		// Reads the pack at Start, so labels do not follow a language change made later in the
		// same scene.
		setLanguage(GameData.instance.usingLangPack);
	}

	/// <summary>
	/// Each label is assigned from the pack entry with the key in quotes; several keys differ from
	/// the field name, such as camera, salebutton, giftmenu, liketitle, likedesc, ratenow,
	/// ratelater, neverrate and spinwin.
	/// </summary>
	private void setLanguage(JSONNode map)
	{
		play.Text = map["play"];
		replay.Text = map["replay"];
		moregames.Text = map["moregames"];
		exit.Text = map["exit"];
		sound.Text = map["sound"];
		vibrate.Text = map["vibrate"];
		slow.Text = map["slow"];
		effect.Text = map["effect"];
		score.Text = map["score"];
		bestscore.Text = map["bestscore"];
		dailybonus.Text = map["dailybonus"];
		collect.Text = map["collect"];
		levelselect.Text = map["levelselect"];
		start.Text = map["start"];
		// The field is lcamera but the key is camera.
		lcamera.Text = map["camera"];
		yes.Text = map["yes"];
		no.Text = map["no"];
		shop.Text = map["shop"];
		specialbundle.Text = map["specialbundle"];
		saleoff.Text = map["saleoff"];
		youcanpurchaseonce.Text = map["youcanpurchaseonce"];
		overview.Text = map["overview"];
		character.Text = map["character"];
		vehicle.Text = map["vehicle"];
		pose.Text = map["pose"];
		prop.Text = map["prop"];
		dismount.Text = map["dismount"];
		reset.Text = map["reset"];
		ready.Text = map["ready"];
		steer.Text = map["steer"];
		clearprops.Text = map["clearprops"];
		pause.Text = map["pause"];
		resume.Text = map["resume"];
		tolevel.Text = map["tolevel"];
		tomenu.Text = map["tomenu"];
		vehicleselect.Text = map["vehicleselect"];
		characterselect.Text = map["characterselect"];
		propselect.Text = map["propselect"];
		dismountcomplete.Text = map["dismountcomplete"];
		damagescore.Text = map["damagescore"];
		airscore.Text = map["airscore"];
		flipscore.Text = map["flipscore"];
		bonebreakingscore.Text = map["bonebreakingscore"];
		vehiclebreakingscore.Text = map["vehiclebreakingscore"];
		dismemberscore.Text = map["dismemberscore"];
		again.Text = map["again"];
		eject.Text = map["eject"];
		saleButton.Text = map["salebutton"];
		giftButtonMenu.Text = map["giftmenu"];
		lbliketitle.Text = map["liketitle"];
		lbdesclike.Text = map["likedesc"];
		lbrate.Text = map["ratenow"];
		lblater.Text = map["ratelater"];
		lbno.Text = map["neverrate"];
		lbspinzz.Text = map["spinwin"];
	}
}
