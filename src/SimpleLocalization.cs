/*
 * Maps each Phrase to a row of five strings, one per language, in the order of Languages.
 * SetLanguage picks the column, and GetLocalized reads Texts[phrase][column]. The column is static
 * and starts at 0, so every text is English until SetLanguage is called. Both Chinese variants
 * share the single Chinese column. Adding a language means adding it to Languages and adding a
 * string at the same position in every row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's UI texts in English, French, Russian, Chinese and Portuguese (Brazilian); any other
/// language shows the English texts.
/// </summary>
public static class SimpleLocalization
{
	public enum Phrase
	{
		/// <summary>
		/// Texts is keyed by member and not by position, so the order here doesn't matter. Every
		/// member needs an entry in Texts, or GetLocalized throws KeyNotFoundException.
		/// </summary>
		AlternativeTutorial, Attempts, Awards, Best, Buy, BuyNow, BuyNow2, EarnCoins, EarnCoins2, Follow,
		FreeGift, FreeGift2, Im, LastChanceTo, LastChanceToBuyNow, LastChanceToBuyNow2, Like, LikeUs,
		NoInternet, OneFingerGame, RateUs, RateUs2, Release, RemovesAds, Scores, ShareMessage, Shop,
		TapAndHold, TapToStart, TimesPlayed, Try, UnlockBall, UnlockBall2, WillDriveYou, Wow, YouHaveBalls
	}

	// The columns of Texts, in this order.
	static readonly SystemLanguage[] Languages = { SystemLanguage.English, SystemLanguage.French, SystemLanguage.Russian, SystemLanguage.Chinese, SystemLanguage.Portuguese };

	// Im is a prefix to a ball's name and TimesPlayed to a number; the pairs Xxx/Xxx2 are the two
	// words the gift bubble types one after the other. YouHaveBalls takes the percentage, ShareMessage the score.
	static readonly Dictionary<Phrase, string[]> Texts = new Dictionary<Phrase, string[]>
	{
		{ Phrase.AlternativeTutorial,	new[] { "HOLD AND RELEASE TO STEER", "MAINTIENS ET RELÂCHE POUR TOURNER", "ДЕРЖИ И ОТПУСКАЙ, ЧТОБЫ ПОВОРАЧИВАТЬ", "按住和松开来转向", "SEGURE E SOLTE PARA VIRAR" } },
		{ Phrase.Attempts,				new[] { "ATTEMPTS", "ESSAIS", "ПОПЫТКИ", "次机会", "TENTATIVAS" } },
		{ Phrase.Awards,				new[] { "AWARDS", "TROPHÉES", "НАГРАДЫ", "成就", "CONQUISTAS" } },
		{ Phrase.Best,					new[] { "BEST", "RECORD", "РЕКОРД", "最佳", "RECORDE" } },
		{ Phrase.Buy,					new[] { "BUY", "ACHETER", "КУПИТЬ", "购买", "COMPRAR" } },
		{ Phrase.BuyNow,				new[] { "BUY IT NOW", "ACHÈTE-LA", "КУПИ СЕЙЧАС", "立即购买", "COMPRE AGORA" } },
		{ Phrase.BuyNow2,				new[] { "AND KEEP IT FOREVER", "ET GARDE-LA POUR TOUJOURS", "И ОН ТВОЙ НАВСЕГДА", "永久拥有这个球", "E FIQUE COM ELA PARA SEMPRE" } },
		{ Phrase.EarnCoins,				new[] { "EARN", "GAGNE", "ПОЛУЧИ", "赚取", "GANHE" } },
		{ Phrase.EarnCoins2,			new[] { "COINS", "PIÈCES", "МОНЕТЫ", "金币", "MOEDAS" } },
		{ Phrase.Follow,				new[] { "FOLLOW", "SUIVRE", "ПОДПИСАТЬСЯ", "关注", "SEGUIR" } },
		{ Phrase.FreeGift,				new[] { "FREE", "CADEAU", "ЗАБЕРИ", "免费", "PRESENTE" } },
		{ Phrase.FreeGift2,				new[] { "GIFT", "GRATUIT", "ПОДАРОК", "礼物", "GRÁTIS" } },
		{ Phrase.Im,					new[] { "I'M ", "JE SUIS ", "Я ", "我是", "EU SOU " } },
		{ Phrase.LastChanceTo,			new[] { "LAST CHANCE", "DERNIÈRE CHANCE", "ПОСЛЕДНИЙ ШАНС", "最后机会", "ÚLTIMA CHANCE" } },
		{ Phrase.LastChanceToBuyNow,	new[] { "GET IT NOW", "PRENDS-LA MAINTENANT", "КУПИ ЕГО СЕЙЧАС", "现在就买", "PEGUE AGORA" } },
		{ Phrase.LastChanceToBuyNow2,	new[] { "THIS OFFER WON'T COME BACK", "CETTE OFFRE NE REVIENDRA PAS", "ЭТО ПРЕДЛОЖЕНИЕ НЕ ПОВТОРИТСЯ", "此优惠不会再出现", "ESTA OFERTA NÃO VAI VOLTAR" } },
		{ Phrase.Like,					new[] { "LIKE", "J'AIME", "НРАВИТСЯ", "点赞", "CURTIR" } },
		{ Phrase.LikeUs,				new[] { "LIKE US", "AIME-NOUS", "ЛАЙКНИ НАС", "给我们点赞", "CURTA-NOS" } },
		{ Phrase.NoInternet,			new[] { "NO INTERNET", "PAS D'INTERNET", "НЕТ ИНТЕРНЕТА", "没有网络", "SEM INTERNET" } },
		{ Phrase.OneFingerGame,			new[] { "A ONE-FINGER GAME", "UN JEU À UN DOIGT", "ИГРА ОДНИМ ПАЛЬЦЕМ", "一根手指的游戏", "UM JOGO DE UM DEDO SÓ" } },
		{ Phrase.RateUs,				new[] { "RATE", "NOTE", "ОЦЕНИ", "给我们", "AVALIE" } },
		{ Phrase.RateUs2,				new[] { "US", "LE JEU", "ИГРУ", "评分", "O JOGO" } },
		{ Phrase.Release,				new[] { "RELEASE", "RELÂCHE", "ОТПУСТИ", "松开", "SOLTE" } },
		{ Phrase.RemovesAds,			new[] { "REMOVES ADS", "SANS PUBS", "БЕЗ РЕКЛАМЫ", "去除广告", "SEM ANÚNCIOS" } },
		{ Phrase.Scores,				new[] { "SCORES", "SCORES", "ЛИДЕРЫ", "排行榜", "PLACAR" } },
		{ Phrase.ShareMessage,			new[] { "I scored {0}! Can you beat me?", "J'ai fait {0} points ! Tu peux faire mieux ?", "Я набрал {0} очков! Сможешь лучше?", "我得了{0}分！你能超过我吗？", "Fiz {0} pontos! Consegue me vencer?" } },
		{ Phrase.Shop,					new[] { "SHOP", "BOUTIQUE", "МАГАЗИН", "商店", "LOJA" } },
		{ Phrase.TapAndHold,			new[] { "TAP AND HOLD", "APPUIE ET MAINTIENS", "НАЖМИ И ДЕРЖИ", "按住", "TOQUE E SEGURE" } },
		{ Phrase.TapToStart,			new[] { "TAP TO START", "TOUCHE POUR JOUER", "НАЖМИ, ЧТОБЫ НАЧАТЬ", "点击开始", "TOQUE PARA COMEÇAR" } },
		{ Phrase.TimesPlayed,			new[] { "TIMES PLAYED: ", "PARTIES : ", "СЫГРАНО ИГР: ", "游戏次数：", "PARTIDAS: " } },
		{ Phrase.Try,					new[] { "TRY", "ESSAYER", "ПОПРОБОВАТЬ", "试玩", "TESTAR" } },
		{ Phrase.UnlockBall,			new[] { "NEW", "NOUVELLE", "НОВЫЙ", "解锁", "NOVA" } },
		{ Phrase.UnlockBall2,			new[] { "BALL", "BALLE", "МЯЧ", "新球", "BOLA" } },
		{ Phrase.WillDriveYou,			new[] { "THIS GAME WILL DRIVE YOU CRAZY!", "CE JEU VA TE RENDRE FOU !", "ЭТА ИГРА СВЕДЁТ ТЕБЯ С УМА!", "这个游戏会让你抓狂！", "ESTE JOGO VAI TE DEIXAR LOUCO!" } },
		{ Phrase.Wow,					new[] { "WOW!", "WOW !", "ВАУ!", "哇！", "UAU!" } },
		{ Phrase.YouHaveBalls,			new[] { "YOU HAVE {0}% OF THE BALLS", "TU AS {0} % DES BALLES", "У ТЕБЯ {0}% МЯЧЕЙ", "你拥有{0}%的球", "VOCÊ TEM {0}% DAS BOLAS" } },
	};

	/// <summary>
	/// Index into Languages and into every row of Texts. SetLanguage keeps it between 0 and 4.
	/// </summary>
	static int m_column = 0;

	/// <summary>
	/// Gives the column's language, not the one asked for: after SetLanguage(SystemLanguage.German)
	/// it gives English, and after ChineseTraditional it gives Chinese.
	/// </summary>
	public static SystemLanguage CurrentLanguage { get { return Languages[m_column]; } }

	public static void SetLanguage(SystemLanguage language)
	{
		// E.g. ChineseSimplified becomes Chinese, which IndexOf finds at 3. German is not in
		// Languages, so IndexOf gives -1, which Math.Max turns into 0.
		if (language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional)
			language = SystemLanguage.Chinese;
		// A language without texts falls back to English (column 0).
		m_column = Math.Max(0, Array.IndexOf(Languages, language));
	}

	// The Portuguese texts are Brazilian Portuguese.
	public static void SetToBrazillianPortugese()
	{
		// Gives column 4, the same as calling SetLanguage(SystemLanguage.Portuguese).
		SetLanguage(SystemLanguage.Portuguese);
	}

	public static string GetLocalized(Phrase phrase)
	{
		return Texts[phrase][m_column];
	}
}
