/*
 * Holds every piece of player-facing text the game shows in four languages, and returns one string
 * for each key. A single static table maps each key to a row of translations. L picks the column
 * whose position in Languages equals Game.Language, which Menus.Awake sets before any menu text is
 * drawn. A missing translation falls back to the English column and an unknown key to the key
 * itself, so callers always get text to show; the one exception is a null key, which returns null.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Has no instance members: all text goes through the static L.
/// </summary>
[System.Serializable]
public class Loc
{
    // One row a key: English, Spanish, French, Chinese (the order of App.SupportedLanguages).
    private static readonly string[] Languages = { "English", "Spanish", "French", "Chinese" };
    /// <summary>
    /// Keys are matched exactly and case-sensitively by the default string comparer, and they may
    /// contain spaces, as "Good Game" and "Diamond Ball" do. Every row holds four entries in
    /// Languages order. Some rows are fragments that callers join. SignedInEx ends in a space (a
    /// colon in Chinese) because Login appends the player's name straight after it. In English the
    /// welcome text reads "Thanks for playing! Visit the store for a free prize of 50 Gold! Tap the
    /// flashing buttons to claim it." Team0 to Team41 name 42 teams.
    /// </summary>
    private static readonly Dictionary<string, string[]> Table = new Dictionary<string, string[]>
    {
        // Game over, season and tourney popups.
        { "S_Sorry", new[] { "Sorry!", "¡Lo siento!", "Dommage !", "很遗憾！" } },
        { "S_Congrats", new[] { "Congratulations!", "¡Enhorabuena!", "Félicitations !", "恭喜！" } },
        { "S_WonSeason", new[] { "You are the champion! Your gold prize has been added.", "¡Eres el campeón! Ya tienes tu premio en oro.", "Vous êtes champion ! Votre prime en or a été ajoutée.", "你是冠军！金币奖励已到账。" } },
        { "S_MissedPlayoffs", new[] { "The season is over and you missed the playoffs.", "La temporada ha terminado y no te has clasificado para la fase final.", "La saison est terminée et vous avez manqué les phases finales.", "赛季结束，你未能进入季后赛。" } },
        { "S_Eliminated", new[] { "You were knocked out of the playoffs. Better luck next season!", "Has quedado fuera de la fase final. ¡Suerte la próxima temporada!", "Vous êtes éliminé des phases finales. Bonne chance pour la prochaine saison !", "你在季后赛中被淘汰。下个赛季再接再厉！" } },
        { "P_Eliminated", new[] { "You were knocked out of the tourney. Back to round 1!", "Has quedado eliminado del torneo. ¡Vuelves a la ronda 1!", "Vous êtes éliminé du tournoi. Retour au tour 1 !", "你被淘汰出锦标赛，回到第1轮！" } },
        { "S_NewSeason", new[] { "New League", "Nueva liga", "Nouvelle ligue", "新联赛" } },
        { "S_NewSeasonEx", new[] { "Abandon your current league and start a new one?", "¿Abandonar tu liga actual y empezar una nueva?", "Abandonner votre ligue actuelle et en commencer une nouvelle ?", "放弃当前联赛并开始新的联赛吗？" } },
        { "Good Game", new[] { "Good Game", "Buen partido", "Bien joué", "打得不错" } },
        { "YOU", new[] { "YOU", "TÚ", "VOUS", "你" } },
        { "OPP", new[] { "OPP", "RIVAL", "ADV", "对手" } },
        { "PopularityEx", new[] { "No popularity bonus in league matches.", "Sin bonus de popularidad en partidos de liga.", "Pas de bonus de popularité en match de ligue.", "联赛比赛没有人气加成。" } },
        { "FriendLast", new[] { "Can you beat me?", "¿Puedes ganarme?", "Sauras-tu me battre ?", "你能赢我吗？" } },

        // Practice tutorial.
        { "Tutorial", new[] { "Tutorial", "Tutorial", "Tutoriel", "教程" } },
        { "Tutorial0", new[] { "Swipe up from the ball to shoot. In matches, the ball is kicked for you after 5 seconds.", "Desliza hacia arriba desde el balón para chutar. En los partidos, se chuta solo tras 5 segundos.", "Glissez vers le haut depuis le ballon pour tirer. En match, le tir part seul après 5 secondes.", "从球向上滑动即可射门。比赛中5秒后会自动射门。" } },
        { "Tutorial1", new[] { "Swipe in a curve to bend the ball. Your last touch near the top of the screen sets the curve.", "Desliza en curva para dar efecto al balón. Tu último toque en la parte alta de la pantalla fija el efecto.", "Glissez en courbe pour enrouler le ballon. Votre dernier contact en haut de l'écran fixe l'effet.", "弧线滑动可让球转弯。最后在屏幕上半部的触点决定弧度。" } },
        { "Tutorial2", new[] { "Swipe faster for a harder, higher shot.", "Desliza más rápido para un tiro más fuerte y alto.", "Glissez plus vite pour un tir plus puissant et plus haut.", "滑动越快，射门越有力、越高。" } },

        // Menu labels.
        { "Round", new[] { "Round", "Ronda", "Tour", "轮次" } },
        { "Week", new[] { "Week", "Semana", "Semaine", "周" } },
        { "Level", new[] { "Level", "Nivel", "Niveau", "等级" } },
        { "Trophies", new[] { "Trophies", "Trofeos", "Trophées", "奖杯" } },
        { "Completion", new[] { "Completion", "Completado", "Progression", "完成度" } },
        { "Paused", new[] { "Paused", "Pausa", "Pause", "已暂停" } },
        { "Resume", new[] { "Resume", "Reanudar", "Reprendre", "继续" } },
        { "Quit", new[] { "Quit", "Salir", "Quitter", "退出" } },
        { "QuitWarning", new[] { "Quitting a league match counts as a loss.", "Abandonar un partido de liga cuenta como derrota.", "Quitter un match de ligue compte comme une défaite.", "退出联赛比赛将被判负。" } },
        { "ModesDescription", new[] { "Exhibition: a quick one-off match. League: play every week and fight for a playoff spot. Tourney: win every round to lift the cup.", "Amistoso: un partido rápido y suelto. Liga: juega cada semana y lucha por la fase final. Torneo: gana todas las rondas para levantar la copa.", "Amical : un match rapide et unique. Ligue : jouez chaque semaine et visez les phases finales. Tournoi : gagnez chaque tour pour soulever la coupe.", "表演赛：快速进行一场单场比赛。 联赛：每周比赛，争夺季后赛席位。 锦标赛：赢下每一轮，捧起奖杯。" } },
        { "CLAIM", new[] { "CLAIM", "RECLAMAR", "RÉCUPÉRER", "领取" } },
        { "Diamond Ball", new[] { "Diamond Ball", "Balón de diamante", "Ballon de diamant", "钻石球" } },

        // Welcome popup: T1_Start + " " + T1_50Gold + "! " + T1_Claim.
        { "T1_Welcome", new[] { "Welcome!", "¡Bienvenido!", "Bienvenue !", "欢迎！" } },
        { "T1_Start", new[] { "Thanks for playing! Visit the store for a free prize of", "¡Gracias por jugar! Visita la tienda y llévate gratis", "Merci de jouer ! Passez à la boutique pour recevoir gratuitement", "感谢游玩！前往商店可免费领取" } },
        { "T1_50Gold", new[] { "50 Gold", "50 monedas de oro", "50 pièces d'or", "50金币" } },
        { "T1_Claim", new[] { "Tap the flashing buttons to claim it.", "Toca los botones que parpadean para reclamarlo.", "Touchez les boutons qui clignotent pour les récupérer.", "点击闪烁的按钮即可领取。" } },

        // Menu system popups.
        { "Yes", new[] { "Yes", "Sí", "Oui", "是" } },
        { "No", new[] { "No", "No", "Non", "否" } },
        { "NotEnoughGold", new[] { "Not Enough Gold", "Oro insuficiente", "Pas assez d'or", "金币不足" } },
        { "NotEnoughGoldEx", new[] { "You don't have enough gold to unlock this. Earn more by playing or get more in the store.", "No tienes oro suficiente para desbloquear esto. Gana más jugando o consigue más en la tienda.", "Vous n'avez pas assez d'or pour débloquer ceci. Gagnez-en en jouant ou obtenez-en dans la boutique.", "金币不足，无法解锁。多比赛赚取金币，或前往商店获取。" } },
        { "TrophyEarned", new[] { "Trophy Earned!", "¡Trofeo conseguido!", "Trophée obtenu !", "获得奖杯！" } },
        { "Searching", new[] { "Searching", "Buscando", "Recherche", "搜索中" } },
        { "SearchingEx", new[] { "Finding an opponent...", "Buscando un rival...", "Recherche d'un adversaire...", "正在寻找对手……" } },
        { "NoOpponent", new[] { "No opponent could be found. Please try again later.", "No se ha encontrado ningún rival. Inténtalo más tarde.", "Aucun adversaire trouvé. Réessayez plus tard.", "未找到对手，请稍后再试。" } },
        { "Rematch", new[] { "Rematch?", "¿Revancha?", "Revanche ?", "再来一局？" } },
        { "SignedIn", new[] { "Signed In", "Sesión iniciada", "Connecté", "已登录" } },
        { "SignedInEx", new[] { "Signed in as ", "Has iniciado sesión como ", "Connecté en tant que ", "当前账号：" } },

        // Equipment stats.
        { "Power", new[] { "Power", "Fuerza", "Force", "力量" } },
        { "Curve", new[] { "Curve", "Efecto", "Effet", "弧线" } },
        { "Size", new[] { "Size", "Tamaño", "Taille", "尺寸" } },
        { "Grip", new[] { "Grip", "Agarre", "Prise", "抓握" } },

        // Equipment items: national teams.
        { "Team0", new[] { "Algeria", "Argelia", "Algérie", "阿尔及利亚" } },
        { "Team1", new[] { "Argentina", "Argentina", "Argentine", "阿根廷" } },
        { "Team2", new[] { "Australia", "Australia", "Australie", "澳大利亚" } },
        { "Team3", new[] { "Belgium", "Bélgica", "Belgique", "比利时" } },
        { "Team4", new[] { "Bosnia", "Bosnia", "Bosnie", "波斯尼亚" } },
        { "Team5", new[] { "Brazil", "Brasil", "Brésil", "巴西" } },
        { "Team6", new[] { "Cameroon", "Camerún", "Cameroun", "喀麦隆" } },
        { "Team7", new[] { "Chile", "Chile", "Chili", "智利" } },
        { "Team8", new[] { "Colombia", "Colombia", "Colombie", "哥伦比亚" } },
        { "Team9", new[] { "Costa Rica", "Costa Rica", "Costa Rica", "哥斯达黎加" } },
        { "Team10", new[] { "Croatia", "Croacia", "Croatie", "克罗地亚" } },
        { "Team11", new[] { "Ecuador", "Ecuador", "Équateur", "厄瓜多尔" } },
        { "Team12", new[] { "England", "Inglaterra", "Angleterre", "英格兰" } },
        { "Team13", new[] { "France", "Francia", "France", "法国" } },
        { "Team14", new[] { "Germany", "Alemania", "Allemagne", "德国" } },
        { "Team15", new[] { "Ghana", "Ghana", "Ghana", "加纳" } },
        { "Team16", new[] { "Greece", "Grecia", "Grèce", "希腊" } },
        { "Team17", new[] { "Honduras", "Honduras", "Honduras", "洪都拉斯" } },
        { "Team18", new[] { "Iran", "Irán", "Iran", "伊朗" } },
        { "Team19", new[] { "Italy", "Italia", "Italie", "意大利" } },
        { "Team20", new[] { "Ivory Coast", "Costa de Marfil", "Côte d'Ivoire", "科特迪瓦" } },
        { "Team21", new[] { "Japan", "Japón", "Japon", "日本" } },
        { "Team22", new[] { "Mexico", "México", "Mexique", "墨西哥" } },
        { "Team23", new[] { "Netherlands", "Países Bajos", "Pays-Bas", "荷兰" } },
        { "Team24", new[] { "Nigeria", "Nigeria", "Nigeria", "尼日利亚" } },
        { "Team25", new[] { "Portugal", "Portugal", "Portugal", "葡萄牙" } },
        { "Team26", new[] { "Russia", "Rusia", "Russie", "俄罗斯" } },
        { "Team27", new[] { "South Korea", "Corea del Sur", "Corée du Sud", "韩国" } },
        { "Team28", new[] { "Spain", "España", "Espagne", "西班牙" } },
        { "Team29", new[] { "Switzerland", "Suiza", "Suisse", "瑞士" } },
        { "Team30", new[] { "Uruguay", "Uruguay", "Uruguay", "乌拉圭" } },
        { "Team31", new[] { "USA", "Estados Unidos", "États-Unis", "美国" } },
        { "Team32", new[] { "Canada", "Canadá", "Canada", "加拿大" } },
        { "Team33", new[] { "China", "China", "Chine", "中国" } },
        { "Team34", new[] { "Denmark", "Dinamarca", "Danemark", "丹麦" } },
        { "Team35", new[] { "Egypt", "Egipto", "Égypte", "埃及" } },
        { "Team36", new[] { "Ireland", "Irlanda", "Irlande", "爱尔兰" } },
        { "Team37", new[] { "Poland", "Polonia", "Pologne", "波兰" } },
        { "Team38", new[] { "Scotland", "Escocia", "Écosse", "苏格兰" } },
        { "Team39", new[] { "Sweden", "Suecia", "Suède", "瑞典" } },
        { "Team40", new[] { "Turkey", "Turquía", "Turquie", "土耳其" } },
        { "Team41", new[] { "Wales", "Gales", "Pays de Galles", "威尔士" } },
    };

    /// <summary>
    /// Looks the key up once, then chooses a column of its row. For example, Loc.L("Rematch") while
    /// Game.Language is "French" gives "Revanche ?", and Loc.L("Yes") in Spanish gives "Sí".
    /// </summary>
    public static string L(string Key)
    {
        // The row found for the key, one string per language.
        string[] Row;
        // A null key comes back as null and an unknown key as itself. So a key the table lacks
        // still shows as text: Loc.L("Tutorial3") returns "Tutorial3".
        if(Key == null || !Table.TryGetValue(Key, out Row))
            return Key;

        // The text for Game.Language; a key missing in that language (null or absent) falls back to English, and an unknown key to the key itself.
        var Index = Game.Language == null ? -1 : Array.IndexOf(Languages, Game.Language);
        // Game.Language holds a name such as "Spanish", taken from Application.systemLanguage when
        // the settings support it. IndexOf compares names exactly, so "German" or "english" gives
        // -1 and the English column. The bounds and null tests let a shorter row or a null entry
        // fall back as well: with "Chinese", index 3, a row of only three entries would give its
        // English text.
        if(Index >= 0 && Index < Row.Length && Row[Index] != null)
            return Row[Index];

        // The English column; a row with no entries at all gives back the key, just like an
        // unknown key.
        return Row.Length > 0 ? Row[0] : Key;
    }
}
