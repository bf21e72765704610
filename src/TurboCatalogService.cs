/*
 * Catalog data shapes. These are a list with an optional keyed index, a versioned list of product
 * entries, entries with their price and product records, and products whose rarity and grade are
 * read from tags.
 */
using System.Collections.Generic;

namespace RalveZa {
	/// <summary>
	/// A List&lt;T&gt; that also carries keyedItems, which starts null. ToString shows only the
	/// count.
	/// </summary>
	public class CatalogVO<T> : List<T> {
		public Dictionary<string, T> keyedItems;

		public CatalogVO() : base() {}

		public override string ToString() {
			return string.Format("[CatalogVO] " + this.Count);
		}
	}

	public class ProductEntryListVO {
		public string product_catalog_version;
		public string tag_catalog_version;
		public List<ProductEntryVO> items;

		public ProductEntryListVO() {}

		public override string ToString() {
			// ToString reads items.Count, so items must be set first.
			return string.Format("[ProductEntryListVO] " + items.Count);
		}
	}

	public class ProductEntryVO {
		public string id;
		public string name;
		public string description;
		public string image_url;
		public List<string> tag_ids;
		public Dictionary<string, int> price;
		public List<ProductRecordVO> product_records;
		public string conditions;
		public long date_created;
		public long date_updated;

		public ProductEntryVO() {}

		public override string ToString() {
			// tag_ids must be non-null here. productId logs an error when there are no records.
			return string.Format("[ProductEntryVO: id={0}, name={1}, productId={2}, tag_ids=[{3}]]", id, name, productId, string.Join(", ", tag_ids.ToArray()));
		}

		public string productId {
			get {
				// The first product record's id is the product id. With no records, this logs an
				// error and returns an empty string.
				if (product_records.Count == 0) {
					Logger.Error("Could not find product_records for [ProductEntryVO: id=" + id + ", name=" + name + "]");
					return string.Empty;
				}
				return product_records[0].id;
			}
		}
	}

	public class ProductRecordVO {
		public string id;
		public int quantity;

		public ProductRecordVO() {}

		public override string ToString() {
			return string.Format("[ProductRecordVO] " + id + " : " + quantity);
		}
	}

	public class ProductVO {
		public string id;
		public string name;
		public string description;
		public string image_url;
		public List<string> tag_ids;
		public bool deleted;
		public List<string> related_product_ids;
		public int pack_quantity;
		public string conditions;
		public string shop_entry_id;
		public long date_created;
		public long date_updated;
		public long experience;

		public ProductVO() {}

		public override string ToString() {
			return string.Format("[ProductVO: id={0}, name={1}, tag_ids=[{2}]]", id, name, string.Join(",", tag_ids.ToArray()));
		}
		
		/// <summary>
		/// int.MinValue means "not yet found", and the first tag containing "rarity_" decides the
		/// value. With the tag "rarity_3", the value 3 is cached. With "rarity_x", the loop stops
		/// and 0 is returned without caching, so later reads search again.
		/// </summary>
		private int _rarity = int.MinValue;
		public int rarity {
			get {
				if (_rarity != int.MinValue) {
					return _rarity;
				}

				if (tag_ids == null) {
					return 0;
				}


				foreach (var tag in tag_ids) {
					if (tag.Contains("rarity_")) {
						var pre = tag.Replace("rarity_", string.Empty);
						var parsed = 0;
						if (int.TryParse(pre, out parsed)) {
							_rarity = parsed;
							return _rarity;
						}
						break;
					}
				}

				return 0;
			}
		}

		/// <summary>
		/// Uses the same scheme as rarity for "grade_" tags. "grade_2" gives and caches 2; no tags,
		/// no match or a non-numeric suffix gives 0.
		/// </summary>
		private int _grade = int.MinValue;
		public int grade {
			get {
				if (_grade != int.MinValue) {
					return _grade;
				}

				if (tag_ids == null) {
					return 0;
				}


				foreach (var tag in tag_ids) {
					if (tag.Contains("grade_")) {
						var pre = tag.Replace("grade_", string.Empty);
						var parsed = 0;
						if (int.TryParse(pre, out parsed)) {
							_grade = parsed;
							return _grade;
						}
						break;
					}
				}

				return 0;
			}
		}
	}
}
