/*
 * On Awake, writes the serialized normals and tangents back onto each stored mesh. It then uploads
 * the mesh with UploadMeshData(true), which also makes the mesh no longer readable from script.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa {
	public class BundledMeshAttributeStorage : MonoBehaviour {

		[System.Serializable]
		public class Storage {
			public Mesh mesh;

			public Vector3[] normals;
			public Vector4[] tangents;
		}

		public List<Storage> storages;

		public void Awake () {
			foreach (var storage in storages) {
				storage.mesh.normals = storage.normals;
				storage.mesh.tangents = storage.tangents;

				storage.mesh.UploadMeshData(true);
			}
		}
	}
}
