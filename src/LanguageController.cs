/*
 * Fills a fixed set of UI labels with localized text from the active language pack, once at Start.
 * Most labels use the key matching their field name. Several read a differently named key, such as
 * camera, salebutton, giftmenu, liketitle and spinwin.
 */
using SimpleJSON;
using UnityEngine;

public class LanguageController : MonoBehaviour
{
	/// <summary>
	/// Every label must be assigned in the Inspector, because setLanguage writes to each one
	/// without a check.
	/// </summary>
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
		// Labels are filled only once here, so this component does not reflect a language pack
		// changed afterward.
		setLanguage(GameData.Instance.usingLangPack);
	}

	private void setLanguage(JSONNode map)
	{
		// SimpleJSON converts each JSONNode to a string implicitly when it is assigned to text.
		play.text = map["play"];
		replay.text = map["replay"];
		moregames.text = map["moregames"];
		exit.text = map["exit"];
		sound.text = map["sound"];
		vibrate.text = map["vibrate"];
		slow.text = map["slow"];
		effect.text = map["effect"];
		score.text = map["score"];
		bestscore.text = map["bestscore"];
		dailybonus.text = map["dailybonus"];
		collect.text = map["collect"];
		levelselect.text = map["levelselect"];
		start.text = map["start"];
		// The field is named lcamera, but its key is "camera".
		lcamera.text = map["camera"];
		yes.text = map["yes"];
		no.text = map["no"];
		shop.text = map["shop"];
		specialbundle.text = map["specialbundle"];
		saleoff.text = map["saleoff"];
		youcanpurchaseonce.text = map["youcanpurchaseonce"];
		overview.text = map["overview"];
		character.text = map["character"];
		vehicle.text = map["vehicle"];
		pose.text = map["pose"];
		prop.text = map["prop"];
		dismount.text = map["dismount"];
		reset.text = map["reset"];
		ready.text = map["ready"];
		steer.text = map["steer"];
		clearprops.text = map["clearprops"];
		pause.text = map["pause"];
		resume.text = map["resume"];
		tolevel.text = map["tolevel"];
		tomenu.text = map["tomenu"];
		vehicleselect.text = map["vehicleselect"];
		characterselect.text = map["characterselect"];
		propselect.text = map["propselect"];
		dismountcomplete.text = map["dismountcomplete"];
		damagescore.text = map["damagescore"];
		airscore.text = map["airscore"];
		flipscore.text = map["flipscore"];
		bonebreakingscore.text = map["bonebreakingscore"];
		vehiclebreakingscore.text = map["vehiclebreakingscore"];
		dismemberscore.text = map["dismemberscore"];
		again.text = map["again"];
		eject.text = map["eject"];
		// From here on the keys differ from the field names, so renaming a field doesn't change
		// its lookup.
		saleButton.text = map["salebutton"];
		giftButtonMenu.text = map["giftmenu"];
		lbliketitle.text = map["liketitle"];
		lbdesclike.text = map["likedesc"];
		lbrate.text = map["ratenow"];
		lblater.text = map["ratelater"];
		lbno.text = map["neverrate"];
		lbspinzz.text = map["spinwin"];
	}
}
