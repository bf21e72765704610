/*
 * Extension helpers for lists and sequences, plus ListQuery, a chainable test of whether the list
 * element at a chosen position equals a given value. Is creates the query, Nth, FromStart, FromEnd
 * and IgnoreOutOfBounds adjust it, and each of these recomputes Result, which converts implicitly
 * to bool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


namespace RalveZa {

	public static class ListUtil {

		public static string PrintElements<T>(this List<T> list){
			if(list.Count == 0){
				return "[]";
			}
			string str = "[";
			// Each element is appended with a trailing comma, and the last comma is cut off before
			// the closing bracket, giving "[1,2,3]".
			for(int i=0;i<list.Count;i++){
				str += list[i] + ",";
			}
			return str.Substring(0,str.Length-1) + "]";
		}

		public static ListQuery<T> Is<T>(this List<T> list,T element){
			return new ListQuery<T>(list,element);

		}

		public static IEnumerable<TSource> TakeUntil<TSource>(
		 this IEnumerable<TSource> source,
		 Func<TSource, bool> predicate)
		{
		 if (source == null)
		 {
		   throw new ArgumentNullException("source");
		 }
		 if (predicate == null)
		 {
		   throw new ArgumentNullException("predicate");
		 }
 
		 foreach (TSource item in source)
		 {
		   // The item is yielded before it is tested, so the first matching item is included.
		   // Because this is an iterator, the argument checks above run only when enumeration
		   // starts.
		   yield return item;
		   if (predicate(item))
		   {
		     break;
		   }
		 }
		}

	}


	public class ListQuery<T> {
		List<T> list;
		T element;
		int n;
		int offset;
		bool ignore;
		public ListQuery(List<T> list,T element){
			this.list = list;
			this.element = element;
			this.offset = -1;
			this.n = -1;
			Recalc();
		}

		/// <summary>
		/// The checked index is offset - n. FromStart stores offset 2n, which gives index n, while
		/// FromEnd stores Count-1, so with 5 items Nth(1) checks index 3. Until Nth sets n, Result
		/// stays false.
		/// </summary>
		void Recalc(){
			if(n == -1){
				Result = false;
			}else {

				if(offset == -1){
					FromStart();
				}

				int i = offset-n;

				if(i < list.Count && i >= 0){
					Result = list[i].Equals(element);
				}else {
					// When the index is out of range, Result takes the IgnoreOutOfBounds flag,
					// which is false by default.
					if(ignore){
						Result = true;
					}else {
						Result = false;
					}
				}
			}
		}


		public bool Result{get;private set;}

		public ListQuery<T> Nth(int n){
			if(n<0){
				Logger.Error("N cannot be negative");
			}else {
				this.n = n;
			}
			Recalc();
			return this;
		}

		public ListQuery<T> IgnoreOutOfBounds(bool ignore=true){
			this.ignore = ignore;
			Recalc();
			return this;
		}

		public ListQuery<T> FromEnd(){
			this.offset = list.Count-1;
			Recalc();
			return this;
		}

		public ListQuery<T> FromStart(){
			if(n != -1){
				this.offset = n*2;
				Recalc();
			}
			return this;
		}



		public static implicit operator bool(ListQuery<T> queryInternal){
			return queryInternal.Result;
		}

	}





}
