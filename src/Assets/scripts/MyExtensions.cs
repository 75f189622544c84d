using System;
using System.Collections.Generic;

 static class MyExtensions{
    /**Fisher Yates Algorithm for shuffling a deck of cards */
    private static System.Random rng = new System.Random();
    public static void Shuffle<T>(this List<T> list){
        int n = list.Count;

            while (n > 1) {
                n--;
                // Picks from 0 to n inclusive, so an element may stay put; empty or single-item
                // lists are untouched.
                int k = rng.Next(n + 1);
                T card = list[k];
                list[k] = list[n];
                list[n] = card;
            }  
    }
}
