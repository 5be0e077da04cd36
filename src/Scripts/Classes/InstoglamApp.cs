/*
 * Serializable data for a photo-sharing app, made of a list of user profiles and a list of posts.
 * Each post holds a UserID string, an image file name, a like count, a date kept as a plain string
 * and comment entries. Users and posts each carry an event to trigger.
 */
using System;

namespace Solleren
{
    [Serializable]
    public class InstoglamAppClass
    {
        public InstoglamAppUserClass[] UserList;
        public InstoglamAppPostClass[] PostList;
    }

    [Serializable]
    public class InstoglamAppUserClass
    {
        public string Tag; //相手タグ
        public string ID; //アカウントID
        public string PersonName; //名前
        public string ImageFileName; //アイコン画像
        public int Follow; //フォロー数
        public int Follower; //フォロワー数
        public string Description; //プロフィール
        public InfoEventClass InfoEvent;
    }

    [Serializable]
    public class InstoglamAppPostClass
    {
        public string Tag; //タグ
        public string UserID; //ユーザーID
        public string ImageFileName; //投稿画像
        public int Good; //Goodの数
        public string Day; //投稿日
        public InstoglamAppCommentListClass[] CommentList;
        public InfoEventClass InfoEvent;
    }

    [Serializable]
    public class InstoglamAppCommentListClass
    {
        public string ID;
        public string Comment;
    }
}
