/*
 * Serializable data for a question-and-answer quiz. Each question carries answers with integer
 * point values, and each result entry pairs a maximum point value with a comment, a lucky number
 * string and an event to trigger.
 */
using System;

namespace Solleren
{
    [Serializable]
    public class DivinationAppClass
    {
        public DiviAppQuestionResultClass[] QuestionResultList;
        public DiviAppQuestionClass[] QuestionList;
    }

    [Serializable]
    public class DiviAppQuestionResultClass
    {
        public int PointMax; //結果を反映するポイントの最大値
        public string Comment; //結果に表示するコメント
        public string LuckyNumber; //結果に表示する数字

        public InfoEventClass InfoEvent; //処理イベント情報
    }

    [Serializable]
    public class DiviAppQuestionClass
    {
        public string Question; //占いで選ぶ質問文
        public DiviAppAnswerClass[] AnswerList; //回答選択肢
    }

    [Serializable]
    public class DiviAppAnswerClass
    {
        public string Answer;
        public int Point;
    }
}
