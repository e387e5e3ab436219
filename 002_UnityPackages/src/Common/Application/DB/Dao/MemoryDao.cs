/*
 * DAO for Memory.entity.Memory records built on BaseDao; GetBeanClass returns that same type,
 * written out in full.
 */
using Common.System.Base.Data.DB;
using Common.System.Base.Data.DB.Wrapper;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Common.Application.DB.Dao
{
    public class MemoryDao : BaseDao<Memory.entity.Memory>
    {
        public MemoryDao(Database database) : base(database)
        {
        }

        public override Type GetBeanClass()
        {
            return typeof(Memory.entity.Memory);
        }

        // 建表时写入随包的回忆数据
        public override void OnCreate(Database db)
        {
            var rows = Resources.Load<TextAsset>("Text/memory_rows").text;
            foreach (var memory in JsonConvert.DeserializeObject<List<Memory.entity.Memory>>(rows))
            {
                Insert(memory);
            }
        }
    }
}
