/*
 * Holds all of the game's on-screen text as public static two-dimensional string arrays that
 * callers read by index. Most tables put Japanese in row 0 and English in row 1, so the row is
 * picked by the language setting and the column by the menu item, stage, result line or event
 * line. The manual is the exception: it uses two separate 8-by-3 tables, one per language, where
 * each row is a page. A column index in the Japanese row and the same index in the English row are
 * translations of each other, so both rows have to change together. The class only stores strings;
 * it neither parses the $ tags in the event lines nor fills the {0:d} placeholder.
 */
using System.Linq;

namespace TekkyonGirl
{
    /// <summary>
    /// メッセージテーブル
    /// </summary>
    static class MessageTable
    {
        /// <summary>
        /// Main menu labels, six per language, where the column is the menu position: index 0 is
        /// story mode and index 5 is exit in both rows. Every label begins with a full-width space
        /// (U+3000) in both languages. A new entry needs that same prefix in both rows, and the
        /// declared bound [2, 6] must also be raised, because C# refuses to compile an array
        /// initializer whose element counts differ from the declared sizes.
        /// </summary>
        public static string[,] MenuMessages = new string[2, 6]
        {
            { "　ストーリモード",
                "　ステージセレクト",
                "　マニュアル",
                "　オプション",
                "　製品版購入",
                "　ゲーム終了",
            },
            { "　STORY MODE",
                "　SELECT STAGE",
                "　MANUAL",
                "　OPTION",
                "　FULL GAME",
                "　EXIT",
            },
        };

        /// <summary>
        /// Story mode submenu with two choices per language: column 0 starts a new game and column
        /// 1 continues. Like the main menu, each label starts with a full-width space so the two
        /// languages line up the same way.
        /// </summary>
        public static string[,] MenuStoryMessages = new string[2, 2]
        {
            { "　はじめから",
                "　つづきから"
            },
            {
                "　NEW",
                "　CONTINUE"
            }
        };

        /// <summary>
        /// Speaker names indexed by the tag digit in the event lines. Column 0 is empty and goes
        /// with the $00 narration lines. Lines tagged $1x are Kyon's in the text, $2x are the
        /// Prince's and $3x are the Squire's, which matches columns 1, 2 and 3 here. For example,
        /// "$20「知らない。」" is a Prince line, so its name would be column 2. Adding a speaker means
        /// adding a column in both rows and raising the bound 4.
        /// </summary>
        public static string[,] EventCharaNames = new string[2, 4]
        {
            { "", "きょん", "王子", "従者" },
            { "", "Kyon", "Prince", "Squire"}
        };

        /// <summary>
        /// Story dialogue, 75 lines per language, in playback order. Each line opens with a $ tag
        /// whose first digit matches a column of EventCharaNames. Each \n inside a string starts a
        /// new display line. Seven lines end in $E, and they close seven scenes: the $E lines sit
        /// at indices 21, 27, 34, 40, 48, 55 and 74 in both rows, so scene 2 runs 22–27 and the
        /// final scene runs 56–74. The English row mirrors the Japanese row index for index,
        /// including the tags. Inserting a line therefore shifts every later index in both rows and
        /// requires raising the bound 75.
        /// </summary>
        public static string[,] EventMessages = new string[2, 75]
        {
            {
            "$00　　＝＝＝王位継承式・当日＝＝＝\n　　　　　　　　　　　　　\n王家を継ぐ者は、代々「試練の塔」という\n　儀式を受けなければならなかった。\n　　　　　　　　　　　　　\n儀式の内容は、「試練の塔」にある\n「宝物庫」を次々と現れるモンスターから\n　　　　守りきることであった。\n　　　　　　　　　　　　　\nこの試練を受けられる資格のある者は２人。\n　　　　　　　　　　\n　　　「王位継承者」である王子と\n　「国で一番の勇者」に限られている。\n　　　　　　　　　　　　　\n２人が力をあわせ「宝物庫」を守りきったとき\n　　　　新しい王様の誕生となる。",
            "$20「今日一日、宝物庫の扉を守りきれば王様になれる！」",
            "$30「王子様、そう単純なお話ではありません。宝物庫を狙う\nモンスターは強敵ばかりですゾ。」",
            "$20「・・分かっている。わたしは戦うことが得意ではないから、\n共に戦う勇者にはすごく期待しているのだ。」",
            "$30「王子様には、我が国が誇る最強の勇者「キヨン」殿が同行\nいたします。戦いは全てキヨン殿におまかしすれば大丈夫\nです！」",
            "$20「キヨンとはそんなに強いのか？」",
            "$30「キヨン殿にとって、ジャッカルやクラーケンという巨大\nモンスターも物の数ではありません。たった一人でも余裕で\n倒してしまいます。」",
            "$20「クラーケン？？すごいものだな。」",
            "$30「キヨン殿は忠義にも熱いまっすぐな方です！わが国の誇り\nです！」",
            "$20「本当にすごい男なんだな。実に頼もしい！」",
            "$31「えっ！？おとこ？」",

            "$10「王子さま、こんにちは♪はじめまして！」",
            "$20「？・・・誰だ？？」",
            "$10「きょんです♪王子さまと一緒に宝物庫をお守りします！」",
            "$30「王子。こちらが伝説の女性勇者「キョン」殿です。」",
            "$20「メ、メイド服を着ているぞ！？」",
            "$10「王家にお仕えすると聞いたので正装してきました♪」",
            "$30「さすが、きょん殿。忠義に熱く頼もしいかぎりです。」",
            "$20「解釈間違ってるだろ！ほ、他の勇者はいないのか！」",
            "$30「時間がありません。きょん殿で大丈夫です！」",
            "$20「こ、これが本当に勇者なのかぁ！？」",
            "$10「行ってきまーす♪」$E",

            "$10「王子さま。お怪我はありませんか？」",
            "$20「沢山のモンスターを一人で倒すとは・・・この目で見るまで\nは信じられなかったが、君が我が国が誇る勇者とは本当\nのことなのだな。」",
            "$10「あっ・・惚れ直しちゃいました？」",
            "$20「どうしてそうなる！さっき出会ったばかりだろう！」",
            "$10「実は今回の出会いをきっかけにプリンセスに成り上がろう\nと思っているんです！」",
            "$20「勇者からメイドになって、メイドからプリンセス？？\n　そんな転職聞いたことがないゾ！」$E",

            "$10「王子さま、この宝物庫には何が入っているのですか？」",
            "$20「知らない。」",
            "$10「知らないんですか？」",
            "$20「知らない。なぜなら、先代の王様たちも扉を開けたことが\nないからだ。」",
            "$10「守りがいがないなぁ・・・ちょっとだけ、覗いてみませんか？♪」",
            "$20「そんなことをしたら、扉を開けられたことになり試練失格\nになってしまう。」",
            "$10「あっ！そうか。」$E",

            "$20「モンスターの数が増えてきている。勇者よ。気を引き締め\nよう！」",
            "$10「もう勇者だなんて・・・、「きょん」って名前で呼んで\n下さい♪」",
            "$20「気を引き締めろ！って、言ったばかりだゾ。」",
            "$10「王子さまってば、何もしないのに厳しいお言葉～。」",
            "$20「私は全体を見守る総監督なんだ。」",
            "$10「ふたりしかいませんってば！」$E",

            "$20「もうすぐ日暮れだ。試練終了も近い。」",
            "$10「日暮れ。王子さま、さすがのわたしも・・・」",
            "$20「疲れたのか？」",
            "$10「お腹が減ってきました。」",
            "$20「はぁ～・・・城に戻ったら、ごちそうを用意させる。\nがんばれ！」",
            "$10「あっ！王子さま、宝物庫の中身は、もしかしたら！？」",
            "$20「ごちそう・・とか言うんだろう？」",
            "$10「きっと、モンスターも空腹で必死なんですよ！」$E",
            "$10「モンスターの凶暴性が増してきてます。」",
            "$20「・・・そろそろ私の出番のようだな。」",
            "$10「邪魔です♪」",
            "$20「笑顔であっさり言ったな！」",
            "$10「大丈夫です。これからプリンセスになるのに、王子さま\n一人守りきることぐらいできなくてどうするんです！」",
            "$20「誰がプリンセスだ！？・・というか、そんな強すぎる\nプリンセスは嫌だ！」",
            "$10「頑張っちゃいます！」$E",

            "$10「王子さま！やりました！宝物庫を守りきりました！」",
            "$30「おめでとうございます。お２人は見事に試練を合格いたし\nました。」",
            "$20「きょん、ありがとう。君のおかげで私は王様になれる。」",
            "$10「王子さま♪」",
            "$30「本当におめでとうございます。王子は見事に王様になる\nことが出来ました。そして、きょん殿は望みのものを何\nでも一つ叶うことが出来ます。」",
            "$10「やったぁ～♪♪」",
            "$20「えっ？なんだそれ？聞いてないぞ！」",
            "$30「こんなに頑張った「きょん殿」にも褒美があるのは当然\nでしょう。」",
            "$20「忠義とか言ってたではないか。」",
            "$10「わたしの望みはただひとつ♪」",
            "$20「・・・ちょっと、待て！早まるなよ！」",
            "$10「プリンセス♪」",
            "$20「ウソだろう！！」",
            "$30「おめでとうございます！城に戻り祝杯の準備をさせま\nしょう！」",
            "$10「結婚式の準備と、ついでに王様になるお祝いもしましょ\nう。」",
            "$20「ついで！？王様のほうがついでなのかぁ？」",
            "$10「幸せになりましょう。王子さま♪」",
            "$20「えええっ～♪」",
            "$00\n　　はっぴーえんど$E"
            },{

            "$00＝＝＝Day of the Crowning Ceremony＝＝＝\n　　　　　　　　　　　　　\nFor generations, \nthe heir to the crown must prevail in the \nceremony called \"Tower of Challenges.\"\n　　　　　　　　　　　　　\nHe has to protect the \"Treasure Vault\" in the \n\"Tower of Challenges\" from numerous \nmonsters during the ceremony.\n　　　　　　　　　　　　　\nThere are only two who have the right for \nthis challenge.\n　　　　　　　　　　\nThe Prince who is the heir to the crown, \nand The Most Courageous One in the kingdom.\n　　　　　　　　　　　　　\nThe Prince can earn his crown only when the \ntwo complete the challenge of protecting \nthe \"Treasure Vault.\"",
            "$20\"All I need to do is to protect the door to the vault\n today, and I will be the King!\"",
            "$30\"Prince, it is not so simple.  Monsters that come for\n the treasures are all formidable.\"",
            "$20\"I know...  Since I am not much of a fighter, I expect\n great things from this Courageous One.\"",
            "$30\"I have chosen Kion who is the pride of our kingdom to\n accompany you, Prince. You can leave all the fighting\n to Kion, who is our mightiest warrior.\"",
            "$20\"Is Kion that good?\"",
            "$30\"Even huge monsters like Jackal and Kraken are nothing\n to Kion.  It would be an easy task for this warrior.\"",
            "$20\"Kraken??  That is amazing.\"",
            "$30\"Kion is also very loyal!  Surely the pride of our\n kingdom!\"",
            "$20\"That sounds like a wonderful man.  Very promising!\"",
            "$31\"Wait!?  Man?\"",

            "$10\"Prince, Hi♪ Please to meet you!\"",
            "$20\"?...  Who are you??\"",
            "$10\"My name is Kyon♪  I am going to protect the Treasure\n Depository with you today!\"",
            "$30\"Prince, this is the legendary Lady Warrior Kion.\"",
            "$20\"Sh, she is dressed like a maid!?\"",
            "$10\"I dressed up for the occasion since I was told that\n I would be fighting with Prince♪\"",
            "$30\"Impressive, Kion.  Your loyalty to the Royal Family\n is very reliable.\"",
            "$20\"You must be joking!  Isn't there anyone else?!\"",
            "$30\"There is no time for another one.  Kion is the right\n person, I am sure!\"",
            "$20\"Are you sure this is the Courageous One!?\"",
            "$10\"Let's go, Prince♪\"$E",

            "$10\"Prince, are you all right?\"",
            "$20\"You took care of all those monsters by yourself... \n I would not have believed it unless I saw it with\n my own eyes, but it must be true that you are\n the Courageous One.\"",
            "$10\"Oh...  Did you fall for me again?\"",
            "$20\"What?!  I just met you!\"",
            "$10\"Well, I thought maybe this could be a step toward\n me becoming the Princess!\"",
            "$20\"From the Courageous One to a maid, and a maid to\n a Princess?? I have not heard of such a career change!\"$E",

            "$10\"Prince, What is in this vault?\"",
            "$20\"I don't know.\"",
            "$10\"You don't know?\"",
            "$20\"I don't know. \n Because previous kings had not opened this door.\"",
            "$10\"That's kind of unrewarding... \n Why don't we take a peek inside?\"",
            "$20\"If the door to the vault opens,\n I would be disqualified.\"",
            "$10\"Oh!  I see.\"$E",

            "$20\"The number of monsters is increasing.\n  The Courageous One, brace yourself.\"",
            "$10\"'The Courageous One'...  Please call me 'Kyon♪'\"",
            "$20\"I just told you to brace yourself!\"",
            "$10\"Prince, harsh words coming from someone who\n does nothing.\"",
            "$20\"I am a general who oversees the whole.\"",
            "$10\"There are only two of us!\"$E",

            "$20\"It's almost sundown.\n  The end of this test is approaching.\"",
            "$10\"Sundown...  Prince, even I started to...\"",
            "$20\"Get tired?\"",
            "$10\"Get hungry.\"",
            "$20\" Aaa...  Hang in there!\n I will have feasts prepared when we get back to\n the castle.\"",
            "$10\"Oh, I think I know what's inside the vault!\"",
            "$20\"Were you going to say 'the feast'...?\"",
            "$10\"I bet monsters are desperate with hunger!\"$E",
            "$10\"The monsters are becoming increasingly vicious.\"",
            "$20\"...It might be time for me to fight.\"",
            "$10\"You are in my way♪\"",
            "$20\"You said that so matter-of-factly!\"",
            "$10\"I'm all right here.  I am going to be a Princess.\n  What would I do if I weren't able to protect\n a Prince?!\"",
            "$20\"Who says you'll be a Princess!\n ...As a matter of fact, I don't want that strong\n Princess!\"",
            "$10\"I'll do my best to live up to your expectations!\"$E",

            "$10\"Prince!  We did it! \n We protected the door to the vault!\"",
            "$30\"Congratulations. \n You passed the test with a flying color.\"",
            "$20\"Thank you, Kyon. \n With your help, I will become the King.\"",
            "$10\"My Prince♪\"",
            "$30\"My congratulations, again. The Prince will be crowned.\n And we will grant Kyon any wish she might have.\"",
            "$10\"Hooray♪♪\"",
            "$20\"What?  What did you say?  I have not heard that!\"",
            "$30\"It is natural to reward the warrior who fought\n so hard.\"",
            "$20\"What about the loyalty?\"",
            "$10\"I only have one wish♪\"",
            "$20\"...Wait!  Let's not get hasty!\"",
            "$10\"I would like to be a Princess♪\"",
            "$20\"You're kidding, right?!!!\"",
            "$30\"Congratulations!  Let us get back to the castle\n and prepare the celebratory drink.\"",
            "$10\"We need to prepare for the wedding, and while\n we're at it, the crowning ceremony.\"",
            "$20\"While we are at it?  Which is more important?\"",
            "$10\"We'll be happy, Prince♪\"",
            "$20\"Whaaaaaat?♪\"",
            "$00\n　　Happy Ending$E"
            }
        };

        /// <summary>
        /// Stage selection names, 24 per language. Indices 0–2 are the three practice stages.
        /// Indices 3–14 are stages 1-1 through 4-3, three per world, so stage w-s sits at 3 +
        /// (w−1)·3 + (s−1); for example, stage 3-2 is 3 + 6 + 1 = 10. Indices 15–17 are the last
        /// stages. Indices 18–23 are the six bonus stages, which is the count announced in
        /// SetsMessages column 2. The digits and dashes are full-width characters in both
        /// languages.
        /// </summary>
        public static string[,] SelectStageNames = new string[2, 24]
        {
            { "練習ステージ－１",
                "練習ステージ－２",
                "練習ステージ－３",
                "ステージ１－１",
                "ステージ１－２",
                "ステージ１－３",
                "ステージ２－１",
                "ステージ２－２",
                "ステージ２－３",
                "ステージ３－１",
                "ステージ３－２",
                "ステージ３－３",
                "ステージ４－１",
                "ステージ４－２",
                "ステージ４－３",
                "最終ステージ－１",
                "最終ステージ－２",
                "最終ステージ－３",
                "追加ステージ－１",
                "追加ステージ－２",
                "追加ステージ－３",
                "追加ステージ－４",
                "追加ステージ－５",
                "追加ステージ－６",
            },
            {
                "Practice Stage １",
                "Practice Stage ２",
                "Practice Stage ３",
                "Stage １－１",
                "Stage １－２",
                "Stage １－３",
                "Stage ２－１",
                "Stage ２－２",
                "Stage ２－３",
                "Stage ３－１",
                "Stage ３－２",
                "Stage ３－３",
                "Stage ４－１",
                "Stage ４－２",
                "Stage ４－３",
                "Last Stage １",
                "Last Stage ２",
                "Last Stage ３",
                "Bonus Stage １",
                "Bonus Stage ２",
                "Bonus Stage ３",
                "Bonus Stage ４",
                "Bonus Stage ５",
                "Bonus Stage ６",
            }
        };

        /// <summary>
        /// Japanese manual, eight pages of three strings each. Column 0 is the page heading, column
        /// 1 is the main body, and column 2 is extra text; column 2 is empty on most pages. On page
        /// 0 the control labels are placed by runs of U+3000 ideographic spaces and newlines, so
        /// changing the spacing moves the labels. On page 2, column 2 holds only the numbers 3, 10
        /// and 1000, spread out with whitespace. Those are the same values stated in the rules
        /// text: three matching colours, ten hits and 1000 points. On page 5, column 2 holds a
        /// second character profile. ManualMessagesEng keeps the same page order.
        /// </summary>
        public static string[,] ManualMessages = new string[8, 3]
        {
            {
                "説明しよう！",
                "＜操作説明＞\n\n\n\u3000\u3000\u3000\u3000\u3000鉄球回転\n\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000    \u3000  \u3000\u3000\u3000\u3000 PAUSE\n\n\n\n\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000鉄球発射",
                ""
            },
            {
                "説明しよう！",
                "＜目的と勝利条件＞\n\n★プレイヤーは「勇者きょん」を操作し、モンスターから宝物庫を\n　守りましょう。\n★モンスターが宝物庫に侵入し、プレイ数のハートが全てなくなっ\n　たらゲームオーバーです。\n★ステージ中に現れるモンスターを全て消滅させれば、プレイヤー\n　の勝利です。",
                ""
            },
            {
                "説明しよう！",
                "＜ルール説明＞\n\n★モンスター（くりん）は「きょん」の鉄球攻撃を受けると色を\n　ランダムに変えていきます。\n★モンスターは密集する習性があります。同じ色のモンスターが\n　３つ以上並んだ場合、消滅してまします。\n★モンスターは一匹につき１０回、鉄球を当てられると消滅します。\n★「連鎖消滅」と「打撃消滅」の二通りの消滅特性を考えて攻撃\n　すると戦いが有利になります。\n★消滅得点を１０００点超えるごとにプレイ数がひとつ増えます。\n★モンスターはプレイヤーへの対抗策として、防具を着用して\n　出現することがあります。（鉄球での破壊可能）\n　防具は連鎖消しの妨げになるので早めに破壊しましょう。",
                "\n\n\n\n\n　３\n                      　　　　１０\n\n\n 　　　　　　１０００\n\n\n"
            },
            {
                "説明しよう！",
                "＜せっつシステム＞\n\n★「きょん」の鉄球は強力ですが、長さに\n　限りがあります。\n★ステージ開始前「きょん」のポジション\n　を決めることによりモンスターへの攻撃\n　範囲が決まります。\n　「打撃消滅」を優先した場合、宝物庫\n　周辺に位置すると有利ですが「連鎖消滅」\n　には鉄球が届かず不向きな場合があります。\n　プレイスタイルを考えてポジションを決めましょう。",
                ""
            },
            {
                "キャラクター紹介",
                "主人公：きょん\n\n王国最強の女性勇者。\n\n王国に実力をかわれ、王子の護衛\n役に抜擢されるが・・・通達ミス\nのため何故かメイド服を着用して\nいる。世話係気分？？\n\n趣味：パン作り・冒険・転職\n\n武器：鉄球",
                ""
            },
            {
                "キャラクター紹介",
                "王子さま\n\n王国の王子さま。\n次期王様になるため王位継承の\n儀式に挑む。\nきょんの事は武勇伝のみ聞かされ\nていたので大男だと思い込んでいた。",
                "従者さん\n\n王子さま直属の従者。\n王子に同行する王位継承の儀式に挑む「勇者」\nを選抜した人。"
            },
            {
                "モンスター紹介",
                "モンスターたち\n\nドラゴンの化身。\n隊列を組んで攻撃してくる習性があります。\n打撃攻撃に弱く、モンスター同士でぶつ\nかっても消滅してしまうちょっと残念な\nモンスターです。\nさまざまな防具を着用して登場したりします。\n\n\nモンスターの王様\n\n隠しキャラクターです。",
                ""
            },
            {
                "クレジット",
                "\n\n開発　BY　Example Studio\n\nスペシャルサンクス：Alex & Sam\n\nCopyright (C) 2011 Example Studio All Rights Reserved.\n\n",
                ""

            }
        };

        /// <summary>
        /// English manual with the same 8-by-3 page and column layout as ManualMessages, so a page
        /// index shows the matching topic in either language. Page 0 again places its labels with
        /// U+3000 runs, and page 2's column 2 holds the numbers 3, 10 and 1000 with different
        /// spacing from the Japanese version. Because these are separate arrays rather than rows of
        /// one table, the caller chooses between the two arrays by language instead of by a row
        /// index.
        /// </summary>
        public static string[,] ManualMessagesEng = new string[8, 3]
        {
            {
                "Let Us Explain!",
                "<Operation Methods>\n\n\n\u3000\u3000\u3000Swing the Mace\n\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000      \u3000\u3000\u3000\u3000\u3000 PAUSE\n\n\n\n\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000Throw the Mace",
                ""
            },
            {
                "Let Us Explain!",
                "<Objection of Game and Conditions to Win>\n\n★ Player must operate \"the Courageous Kyon,\" and protect\n   the treasure vault from monsters.\n★ You lose when monsters enter the vault and there is no\n   more players (hearts) left.\n★ You win when you kill all monsters within the stage.",
                ""
            },
            {
                "Let Us Explain!",
                "<Rules>\n\n★ Monsters change their color randomly when hit by mace.\n★ When 3 same color monsters line up, they will vanish.\n★ A monster will also vanish when hit by mace 10 times.\n★ You have better chance to win if you consider both the\n   lining-up-the-same-color method and the hitting attack.\n★ You will gain an additional player every 1000 points.",
                "\n\n\n            3\n                                                                  10\n\n\n                                                           1000"
            },
            {
                "Let Us Explain!",
                "<Positioning>\n\n★ The mace attack by Kyon is powerful\n   but limited in reach.\n★ The position you choose before each\n   stage will determine the reach\n   to the monsters.\n   If you prioritize the hitting attack,\n   you might benefit more by choosing\n   the position around the vault, \n   but the attack might not reach for the\n   lining-up-the-same-color method.\n   You must choose the position based on your attack style.",
                ""
            },
            {
                "Characters",
                "Heroin: Kyon\n\nThe mightiest warrior\nof the kingdom.\nShe was chosen for her fighting\nabilities and her abilities to\nprotect the Prince...\nDue to a communication error,\nshe is dressed in a maid uniform.\nFeeling like a nursemaid??\n\nHobby: Baking Bread, Exploration,\n Career Change\nWeapon: Mace",
                ""
            },
            {
                "Characters",
                "Prince\n\nThe Prince of the kingdom\nAs an heir to the crown, he faces the\nchallenge to earn the right to be the\nnext king.\nBecause he had only heard of Kyon's\nlegends, he mistakenly thought Kyon\nwere a huge man.",
                "Squire\n\nServes directly under Prince\nHe is the one who chose the \"Courageous One\"\nto accompany the Prince."
            },
            {
                "Characters",
                "Monsters\n\nIncarnation of dragons\nThey tend to attack in ranks.\nThey are weak with hitting attacks,\nand even when they collide themselves\nthey vanish.\nRather unfortunate monsters.\n\n\nMonster King\n\nSecret Character",
                ""
            },
            {
                "Credits",
                "\n\nDeveloped by Example Studio\n\nSpecial Thanks：Alex & Sam\n\nCopyright (C) 2011 Example Studio All Rights Reserved.\n\n",
                ""

            }
        };

        /// <summary>
        /// Option screen item labels, five per language. Column 0 is sound on/off, 1 is volume, 2
        /// is the vibration controller, 3 is language and 4 returns to the menu. Trailing
        /// full-width spaces follow several labels in both rows. OptionMessages2 uses the same
        /// column numbering for the value text shown beside each item.
        /// </summary>
        public static string[,] OptionMessages1 = new string[2, 5]
        {
            {
                "　サウンド　　　　",
                "　サウンド音量",
                "　振動パッド　　　",
                "　言語設定　　　　",
                "　メニューに戻る",
            },
            {
                "　Sound　　　　",
                "　Sound Volume",
                "　Controller　　　",
                "　Language　　　　",
                "　Go Back to Menu",
            }
        };

        /// <summary>
        /// Value text shown beside each option, using the same columns as OptionMessages1. Columns
        /// 1 (volume) and 4 (go back) are empty strings, so nothing is printed beside them. Columns
        /// 0 and 2 offer ON/OFF, and column 3 offers the two languages. The language choices are
        /// listed Japanese first and English second, which matches the row order of every two-row
        /// table in this class. The English ON/OFF strings carry one more space than the Japanese
        /// ones.
        /// </summary>
        public static string[,] OptionMessages2 = new string[2, 5]
        {
            {
                "　ＯＮ　／ＯＦＦ",
                "",
                "　ＯＮ　／ＯＦＦ",
                "　日本語／英語",
                "",
            },
            {
                "　ＯＮ　 ／ＯＦＦ",
                "",
                "　ＯＮ　 ／ＯＦＦ",
                "Japanese／English",
                "",
            }
        };

        /// <summary>
        /// Result screen text, eight strings per language. Column 0 is the title. Columns 1–5 are
        /// the labels for score, time, combo count, remaining players and bonus. Columns 6 and 7
        /// are the two choices, next stage and back to menu, and they are indented with leading
        /// full-width spaces. Each label ends in full-width spaces, which separate it from whatever
        /// is drawn after it on the same line.
        /// </summary>
        public static string[,] ResultMessages = new string[2, 8]
        {
            {
                "　　　　ＲＥＳＵＬＴ画面",
                "　スコア　　",
                "　タイム　　",
                "　コンボ数　　",
                "　残りプレーヤ数　　",
                "　ボーナス加算　",
                "　　　　　　次のステージへ",
                "　　　　　　メニューに戻る",
            },
            {
                "　　　　ＲＥＳＵＬＴＳ",
                "　Score　　",
                "　Time　　",
                "　Combination Attacks　　",
                "　Remaining Players　　",
                "　Additional Bonus Points　",
                "　　　　　　To the Next Stage",
                "　　　　　　Go Back to Menu",
            }
        };

        /// <summary>
        /// Prompts and notices about the position chosen before a stage, plus messages for saving
        /// and loading. Column 0 contains the composite-format placeholder {0:d}, so it must go
        /// through string.Format with an integral argument. For example,
        /// string.Format(SetsMessages[1, 0], 5) ends with "from these 5". The d specifier is only
        /// valid for integer types, so passing a double throws FormatException. Column 1 holds a
        /// yes/no confirmation. Column 2 announces the bonus stages, and columns 3 and 4 report
        /// loading and saving.
        /// </summary>
        public static string[,] SetsMessages = new string[2, 5]
        {
            {
                "王子を警護するポジションを\n\n「{0:d}」箇所から決めて下さい",
                "このポジションで開始します\n\nよろしいですか？\n\n　　　はい　　　いいえ",
                "６つの追加ステージが「ステージセレクト」\nより楽しめるようになりました。",
                "データをロードしました",
                "データをセーブします"
            },
            {
                "Please choose your starting \n\n location from these {0:d}",
                "\nPlease confirm the location.\nAre you sure? \n\n        Yes          No",
                "Now you can enjoy 6 bonus stages \nby choosing \"Select Stage.\"",
                "   Game is Loaded",
                "      Save Game"
            }
        };

        /// <summary>
        /// Two choices per language: column 0 returns to the menu and column 1 opens the manual.
        /// Both labels start with the same full-width space used in the other menu tables.
        /// </summary>
        public static string[,] ControlMessages = new string[2, 2]
        {
            {
                "　メニューに戻る",
                "　マニュアルを読む"
            },
            {
                "　Go Back to Menu",
                "　Read Manual"
            }
        };

        /// <summary>
        /// Closing thanks message, with a single column per language. It is still declared as [2,
        /// 1] rather than as a plain array, so callers index it the same way as every other table,
        /// for example ThankYouMessages[1, 0] for the English text.
        /// </summary>
        public static string[,] ThankYouMessages = new string[2, 1]
        {
            {
                "最後までゲームを遊んでくれて感謝！"
            },
            {
                "Thank you for playing this game"
            }
        };
    }
}
